/*
 * Scene marker whose roomName replaces the room placeholders in speech lines.
 */
using UnityEngine;

public class Room : MonoBehaviour {
	public string roomName;
}
