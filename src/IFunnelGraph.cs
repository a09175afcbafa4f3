using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

/** Interface for graphs supporting the funnel algorithm.
 * The funnel algorithm can be used to simplify a path on a graph so that it
 * looks nicer and is closer to the "optimal" path.
 * \astarpro */
public interface IFunnelGraph {
	/** Builds a funnel corridor.
	  * A funnel corridor is a sequence of nodes where every node except the last has exactly two connections, left and right.
	  * The first node usually has a single connection which is just the start node.
	  * the left and right lists are required so that the start and end points can be added to the top of them without allocating new lists.
	  * \see FunnelModifier
	  */
	void BuildFunnelCorridor (List<Node> path, int sIndex, int eIndex, List<Vector3> left, List<Vector3> right);
	
	/** Adds left and right portals between two nodes which are adjacent.
	 * The left and right lists are required so that the start and end points can be added to the top of them without allocating new lists.
	*/
	void AddPortal (Node n1, Node n2, List<Vector3> left, List<Vector3> right);
}
