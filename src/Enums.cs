/// <summary>
/// Automatic is -1 and None is 0, so every positive value equals its thread count.
/// </summary>
public enum ThreadCount {
	/** Tries to pick an optimal thread count based on the number of logical cores on the computer */
	Automatic = -1,
	/** No multithreading */
	None = 0,
	One = 1,
	Two = 2,
	Three = 3,
	Four = 4,
	Five = 5,
	Six = 6,
	Seven = 7,
	Eight = 8
}

/** Controls heuristic usage for the pathfinding algorithm */
public enum Heuristic {
	/** Manhattan distance formula */
	Manhattan,
	/** Diagonal distance formula */
	DiagonalManhattan,
	/** Euclidean distance formula */
	Euclidean,
	None
}

/** How much path information is logged */
public enum PathLog {
	/** Will not log in any way */
	None,
	/** Normal logging, shows basic info such as compute time for the path */
	Normal,
	/** Will show helpful info such as where the search chose to search, and how much it wanted to search. Use this to e.g determine if a heuristic is suitable */
	Heavy,
	/** Shows a small error log in the bottom left corner of the screen in standalone and web.*/
	InGame,
	/** Shows only errors */
	OnlyErrors
}

/** What type of connection a node has to a neighbour node */
public enum ConnectionType {
	Connection,
	ModifyNode
}

/** Which information to visualize on nodes in the scene view */
public enum GraphDebugMode {
	Areas,
	G,
	H,
	F,
	Penalty,
	Connections,
	Tags
}

/** How a path calculation ended */
public enum PathCompleteState {
	NotCalculated,
	Error,
	Complete,
	Partial
}

/** Which states a Path can have in its life cycle */
public enum PathState {
	Created,
	PathQueue,
	Processing,
	ReturnQueue,
	Returned
}

/// <summary>
/// The current activity of an Npc.
/// </summary>
public enum NpcState {
	Idle,
	TalkingToPlayer,
	ChasingPlayer,
	LocalAvoidanceStop,
	Waiting
}

/// <summary>
/// The current activity of the player. Dead and CannotMove are separate states.
/// </summary>
public enum PlayerState {
	Idle,
	Talking,
	Notebook,
	Dead,
	CannotMove
}
