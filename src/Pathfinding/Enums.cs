namespace Pathfinding {
	/** Simple enum for specifying number of neighbours in e.g grid graphs */
	public enum NumNeighbours {
		Four, /**< Allow 4 connections */
		Eight /**< Allow 8 connections */
	}
	
	/// <summary>
	/// Only the Y axis is covered, and Both casts up and down.
	/// </summary>
	public enum RayDirection {
		Up, /**< Ray in positive Y axis direction */
		Down, /**< Ray in negative Y axis direction */
		Both /**< Ray in both Y axis direction */
	};
	
	public enum ColliderType {
		Sphere, /**< Sphere shaped collision check */
		Capsule, /**< Capsule shaped collision check */
		Ray /**< Line shaped collision check */
	}
}
