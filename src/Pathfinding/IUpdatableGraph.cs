namespace Pathfinding {
	/** Implements a method for updating areas of the graph.
	 * These graphs will be updated using GraphUpdateObjects
	 *
	 * \ingroup updatable
	 */
	public interface IUpdatableGraph {
		/// <summary>
		/// Receives one GraphUpdateObject describing the area to update.
		/// </summary>
		void UpdateArea (GraphUpdateObject o);
	}
}
