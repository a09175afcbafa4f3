// Stand-in for the pathfinding library's types that src/Pathfinding/, src/IFunnelGraph.cs and
// src/Delegates.cs name. Nothing calls a member of them, so they stay empty.
namespace Pathfinding
{
	public class Node {}
	public class Path {}
	public class NavGraph {}
	public class Int3 {}
	public class BBTree {}
	public class GraphHitInfo {}
	public class AstarSerializer {}
	public class GraphUpdateObject {}
}

public class AstarPath {}
