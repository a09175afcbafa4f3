namespace Pathfinding {
	/** A graph which has triangle vertices and a bounding box tree.
	 * \astarpro */
	public interface INavmesh {

		/// <summary>
		/// Both members are settable, so implementers must accept replacement from outside.
		/// </summary>
		Int3[] vertices {get;set;}
		BBTree bbTree {get;set;}
	}
}
