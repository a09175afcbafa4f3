/*
 * Gizmo is green while an NPC holds this waypoint, blue while free.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour 
{
	public Npc npc;

	void OnDrawGizmos () {
		if (npc != null) {
			Gizmos.color = Color.green;
		} else {
			Gizmos.color = Color.blue;
		}
		Gizmos.DrawCube(transform.position, new Vector3(0.5f, 0.5f, 0.5f));
	}
}
