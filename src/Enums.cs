public enum VehicleType
{
	BAGGER,
	CRANE,
	CRANEMOVE,
	DUMPER,
	FORKLIFT,
	HELOCOPTER,
	LKW,
	MONSTERTRUCK,
	PICKUP,
	TRACTOR,
	TRUCK,
	WRECKINGBALL
}

/// <summary>
/// Speeds are multiplied by the value, so LEFT drives as set and RIGHT mirrors it.
/// </summary>
public enum VehicleDirection
{
	LEFT = 1,
	RIGHT = -1
}

public enum LoadType
{
	NORMAL,
	BOMB
}

public enum LoadHighlightState
{
	NONE,
	GRABBED,
	GOAL
}

public enum ColliderType
{
	BOTTOM,
	LEFT,
	RIGHT,
	TOP
}

/// <summary>
/// After NONE, in the order of CCPopupManager.popUps.
/// </summary>
public enum PopUpType
{
	NONE,
	PAUSE,
	FINISH,
	GAMEOVER
}

public enum LevelState
{
	WAITFORSTART,
	RUNNING,
	PAUSE,
	COMPLETED,
	GAMEOVER
}
