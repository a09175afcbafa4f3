/*
 * Keeps a shared list of scene waypoints and hands them out as exclusive reservations for NPCs.
 * Awake publishes the static instance; Start fills the list from objects tagged Waypoint, and the
 * inspector toggle refills it. A waypoint is taken while its npc field is set and freed by
 * ReleaseWaypoint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class WaypointCollection : MonoBehaviour {
    public static WaypointCollection instance;
	public bool recollectWaypoints;
	public List<Waypoint> waypoints;

    void Awake()
    {
        instance = this;
    }
    
    void Start ()
	{
		RecollectWaypoints ();
	}
	
	/// <summary>
	/// Each object tagged Waypoint is expected to carry a Waypoint component; existing entries are
	/// dropped first so a refill does not duplicate them.
	/// </summary>
	void RecollectWaypoints () {
		waypoints.Clear();
		foreach (GameObject waypoint in GameObject.FindGameObjectsWithTag("Waypoint")) 
		{
			waypoints.Add(waypoint.GetComponent<Waypoint>());
		}
	}
	
	/// <summary>
	/// Reserves a random free waypoint for npc. It stays taken until ReleaseWaypoint. Null while
	/// every waypoint is taken.
	/// </summary>
	public Waypoint GetRandomWaypoint(Npc npc)
	{
		// An empty list is logged as an error, while a full but non-empty list returns null
		// silently below.
		if (waypoints.Count <= 0) {
			Debug.LogError("Too few waypoints available");
			return null;
		}
		
		List<Waypoint> availableWaypoints = new List<Waypoint>();
		
		foreach (Waypoint waypoint in waypoints) 
		{
			if (waypoint.npc == null) 
			{
				availableWaypoints.Add(waypoint);
			}
		}
		
		if (availableWaypoints.Count == 0) {
			return null;
		}
		
		Waypoint randomWaypoint = availableWaypoints[UnityEngine.Random.Range(0, availableWaypoints.Count)];
		randomWaypoint.npc = npc;
		return randomWaypoint;
	}
	
	/// <summary>
	/// Clears the reservation so GetRandomWaypoint can hand this waypoint out again.
	/// </summary>
	public void ReleaseWaypoint (Waypoint w) 
	{
		w.npc = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (recollectWaypoints) {
			RecollectWaypoints();
			recollectWaypoints = false;
		}
	}
}
