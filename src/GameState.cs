/*
 * Holds static values that scenes share across loads: state codes, screen ids, the current state,
 * screen and character, and mode flags; no instance is needed to use them.
 */
using UnityEngine;

public class GameState : MonoBehaviour {
	/// <summary>
	/// State codes for iCurrentState; STARTED is 0, which is also the default of the static int, so
	/// before any assignment the state reads as STARTED.
	/// </summary>
	public static int GAMESTATE_PAUSED=1; 
	public static int GAMESTATE_RESUMED=2; 
	public static int GAMESTATE_OVER=3; 
	public static int GAMESTATE_RESTART=4;
	public static int GAMESTATE_STARTED=0;
	
	
	
	/// <summary>
	/// Screen ids; GameLogic treats 4 to 7 as run screens that need a platform manager.
	/// </summary>
	public static int GAMESCREEN_MAIN=0;
	public static int GAMESCREEN_GAME=1;
	public static int GAMESCREEN_REWARD=2;
	public static int GAMESCREEN_RESULT=3;
	public static int GAMESCREEN_STREET=4;
	public static int GAMESCREEN_FOREST=5;
	public static int GAMESCREEN_DESERT=6;
	public static int GAMESCREEN_DUNGEON=7;
	public static int GAMESCREEN_CASTLE=8;
	public static int GAMESCREEN_LEVEL=9;
	public static bool bShowIntro=true;
	
	/// <summary>
	/// Cleared by the main-scene play handler; GameLogic ends its endless-mode analytics event only
	/// when this is false.
	/// </summary>
	public static bool isAdventureMode=true;

	public static int iCurrentState;
	public static int iCurrentGameScene=0;
	public static int iCurrentScreenId;
	public static string preloadLevelName;
	
	/// <summary>
	/// Index read by GameLogic's character selection; 0 picks the first prefab of either set.
	/// </summary>
	public static int iCurrentCharacter=0;
	
	public static float iGlobalTimeScale;
	public static float iGloabalFixedDeltaTime;
	
	public static bool isAdventrueLevelDone;
	public static bool isTutorialMode;
	
	public static bool isTutorialShowed=false;

	public static bool isXiaomiBuild=false;
	
	public static bool isPlatformBuild=false;
}
