/*
 * Defines game-state, touch-mode and touch-phase enums; game-state values serve as bit flags.
 */
using UnityEngine;

public enum SPG_GameState
{
	GameNothing = 0,
	GameRunning = 1,
	GamePauseing = 2,
	GameAllthing = 3,
}

public enum SPG_TouchMode
{
	GameNone = 0,
	GameRun = 1,
	GamePause = 2,
	GameAll = 3,
}

public enum SPG_TouchState
{
	KeyDown = 0,
	KeyMove = 1,
	KeyUp = 2,
}
