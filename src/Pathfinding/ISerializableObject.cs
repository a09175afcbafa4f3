using System;

namespace Pathfinding {
	/** Base interface for serializable objects.
	 * Unlike serializable things from .NET
	 * it is not required to add the Serializable attribute as that would
	 * also serialize all variables in the class and all classes extending it.
	 *
	 * \astarpro
	 * \ingroup graphs
	 * \ingroup subsystem
	 */
	public interface ISerializableObject {
		/** Serializes all serializable members of an object.
		 * Serializes all the members in this object to a byte array.
		 * If you edit this method, you should also edit DeSerializeSettings.
		 * See: DeSerializeSettings
		 */
		void SerializeSettings (AstarSerializer serializer);
		
		/** Deserializes all serializable members of the an object.
		 * Deserializes all the members in this object from a byte array.
		 * If you edit this method, you should also edit SerializeSettings.
		 * See: SerializeSettings
		 */
		void DeSerializeSettings (AstarSerializer serializer);
	}
}
