using UnityEngine;

/// <summary>
/// ScreamTrigger plays the AudioSource on this object.
/// </summary>
public class DeadBody : MonoBehaviour
{
	public static DeadBody instance;
	
	void Awake()
	{
		instance = this;
	}
}
