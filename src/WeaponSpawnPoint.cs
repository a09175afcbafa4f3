using UnityEngine;

/// <summary>
/// Yellow gizmo marks a possible spawn position for the murder weapon.
/// </summary>
public class WeaponSpawnPoint : MonoBehaviour {
	void OnDrawGizmos () {
		Gizmos.color = Color.yellow;
		Gizmos.DrawCube(transform.position, new Vector3(0.5f, 0.5f, 0.5f));
	}
}
