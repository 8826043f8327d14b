/*
 * Declares the enumerations for game states, scenes, item effect styles and the free or carrier
 * game mode.
 */
using UnityEngine;
//GamePlay
public enum GAMESTATE
{
	MAINMENU_STATE,
	PLAYERSELECTION_STATE,
	LEVELSELECTION_STATE,
	GAMEPLAYSTART_STATE,
	GAMEPAUSE_STATE,
	GAMEFAIL_STATE,
	dGAMEWIN_STATE
}

//GameScenes
public enum GameScenes
{
	Splash,
	MainMenu,
	LevelSelection,
	PlayerSelection,
	GamePlay
}

public enum ItemEffect
{
	Pulsing,
	Fade,
	None
}

//GameMode
public enum MODE
{
	FreeMode,
	carrierMode
}
