namespace Pathfinding {
	/** Defines methods required to serialize and deserialize nodes.
	 * Implement this interface to provide your own method of serializing the nodes.
	 *
	 * \astarpro
	 */
	public interface ISerializableGraph : ISerializableObject {
		
		/** Serializes nodes to a byte array.
		 * Basically list all nodes and serialize the data in them.
		 */
		void SerializeNodes (Node[] nodes, AstarSerializer serializer);
		
		/** Deserialize Nodes from a byte array.
		 */
		void DeSerializeNodes (Node[] nodes, AstarSerializer serializer);
		
		/** Creates a new set of nodes.
		 * \param num says how many nodes in the array
		 */
		Node[] CreateNodes (int num);
	}
}
