/*
 * Graphs that answer straight-segment tests between two points, with optional starting-node hint
 * and hit details.
 */
using UnityEngine;

namespace Pathfinding {
	public interface IRaycastableGraph {
		
		bool Linecast (Vector3 start, Vector3 end);
		
		bool Linecast (Vector3 start, Vector3 end, Node hint);
		
		bool Linecast (Vector3 start, Vector3 end, Node hint, out GraphHitInfo hit);
	}
}
