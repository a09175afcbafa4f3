/*
 * Callback signatures taking a node, a path, a graph, a scan script or nothing, plus one returning
 * target points for a path from a position.
 */
using UnityEngine;
using Pathfinding;

public delegate void NodeDelegate(Node node);
public delegate void OnVoidDelegate();
public delegate void OnScanDelegate(AstarPath script);
public delegate void OnPathDelegate (Path p);
public delegate void OnGraphDelegate (NavGraph graph);
public delegate Vector3[] GetNextTargetDelegate (Path p, Vector3 currentPosition);
