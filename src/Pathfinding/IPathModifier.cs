using System;

namespace Pathfinding {
	/** Flags determining which data in a Path object will be read and/or modified.
		*/
	[Flags]
		public enum ModifierData {
		/** No data. Nothing will be read or modified */
		None = 0,
		/** All nodes of the path, only valid as a source, never use this as a target. Will be overridden by all other flags. */
		StrictNodePath = 1 << 0,
		/** All nodes of the path */
		NodePath = 1 << 1,
		/** A simple list of the the positions of the previous path. Used things such as the string pulling algorithm. Only valid as a source, never as target.  */
		StrictVectorPath = 1 << 2,
		/** A simple list of vectors representing the path. Can be e.g funnelled.*/
		VectorPath = 1 << 3,
		/** Vector path from the original path request. The Vector3 list in the path will not be modified by default. Can be used as a source and will be overridden by all other flags. */
		Original = 1 << 4,
		/** Will be overridden by everything else */
		All = ~0,
		/** Shortcut, equal to NodePath and StrictNodePath */
		Nodes = NodePath | StrictNodePath,
		/** Shortcut, equal to VectorPath and StrictVectorPath */
		Vector = VectorPath | StrictVectorPath
	}

	/** Interface for scripts which modify paths in some way.
	 * It will be called by the Seeker component after all 'normal' pathfinding is complete.
	*/
	public interface IPathModifier {

		/** Modifier execution order.
		 * Lower values will be executed first. The seeker sorts
		 * all modifiers after this value.
		 */
		int Priority {get;set;}

		/** The first modifier will receive input of this type.
		 * \see NodePath
		 * \see VectorPath
		*/
		ModifierData input {get;}

		/** The modifier will output this type.
		 * This must be at least as high as #input.
		 * ModifierData is a set of bitmasked values, so it can for example
		 * state that a modifier outputs both node information and vector information
		 * (which is the case with the FunnelModifier).
		 * \see NodePath
		 * \see VectorPath
		 * \see ModifierData
		 */
		ModifierData output {get;}

		/** Called for every path request.
		 */
		void ApplyOriginal (Path p);  

		/** Applies the modifier on a path with some input type.
		*/
		void Apply (Path p, ModifierData source);

		/** Called at the start of every pathfinding request.
		 * Could be used to reset intermediate variables.
		 */
		void PreProcess (Path p);
	}
}
