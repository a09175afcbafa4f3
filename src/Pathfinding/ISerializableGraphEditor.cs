namespace Pathfinding {
	/** Defines differences in editing functions for graphs.
	 * An IGraphEditor represents an editor for one graph (e.g a GridGraph or a PointGraph).
	 * It represents the editing part in the editor while the actual graph data is
	 * stored in the graph.
	 *
	 * \astarpro 
	 * \ingroup graphs 
	 */
	public interface ISerializableGraphEditor {
		/** Serializes graph specific settings for this graph editor */
		void SerializeSettings (NavGraph target, AstarSerializer serializer);
		/** Deserializes graph specific settings for this graph editor */
		void DeSerializeSettings (NavGraph target, AstarSerializer serializer);
	}
}
