/*
 * Holds the tag strings the game searches by and compares against, such as the runner lookup in
 * PlatformManager.OnGameStartState. Each value must match a defined tag exactly, including case,
 * because Unity tag lookups with an unknown tag fail. The fields are public static and not
 * readonly, so any code can reassign them at runtime, and every later lookup then uses the new
 * string. Field names and values differ in places, so match scene tags by value, not by field
 * name.
 */
using UnityEngine;
/// <summary>
/// Dynamic Tag Management while Game is running
/// It simply gets the tags, and use them later.
/// </summary>
public static class TagManager
{
    // If next line gives error,
    // GO: Edit > Project Settings > Tags, and MAKE Tags
    #region Tag Defining
    public static string Untagged       = "Untagged";
    /// <summary>
    /// Used by PlatformManager.OnGameStartState with FindWithTag to locate the runner object.
    /// </summary>
    public static string Runner       = "runner";
    /// <summary>
    /// Field name and value differ: Lolipop looks up the tag "candy", and Ground below looks up
    /// "platform".
    /// </summary>
    public static string Lolipop       = "candy";
    public static string Ground         = "platform";

    public static string Magnet         = "magnet";
    public static string MagnetBox      = "magnetbox";
    public static string Hurtless       = "hurtless";
    public static string Protection     = "protection";

    public static string Sprint         = "sprint";
    public static string CranePill     = "crane_pill";
    public static string TigerPill      = "tiger_pill";
    public static string DeerPill       = "deer_pill";
    public static string BearPill       = "bear_pill";
    public static string MonkeyPill      = "monkey_pill";

    public static string PlatformManager     = "platform_manager";
    
    public static string Crane       = "runner_crane";
    public static string Bear      = "runner_bear";
    public static string Deer         = "runner_deer";

    public static string Monster    = "monster";
    public static string Car    = "car";
    public static string FlyMonkey  = "flymonkey";
    public static string Roach      = "roach";
    public static string RoadBlock = "roadblock";
    public static string OilTank = "oiltank";
    public static string Spring = "spring";
    public static string ZSpring = "zspring";
    public static string LinearSpring = "linearspring";
    public static string Bullet = "bullet";
    
    public static string CandyYellow       = "candyyellow";
    public static string CandyRed         = "candyred";
	public static string CandyBlue        = "candyblue";
	public static string CandyOrange        = "candyorange";
	public static string CandyGreen        = "candygreen";
	public static string CandyPink        = "candypink";
	public static string CandyPurple        = "candypurple";

    public static string CameraBackground = "camerabg";
    public static string BonusBox       = "bonusbox";
    public static string StopCamera       = "StopCamera";

    public static string GuankaEnd = "GuankaEnd";
    public static string LevelButton = "levelbutton";
    public static string BloodVial = "BloodVial";
    public static string GameLogic = "GameLogic";

    public static string TutorialPanel = "TutorialPanel";
    public static string EndPointTower = "endPointTower";
    public static string GuideBook = "GuideBook";
    public static string DisableTapBox = "DisableTapBox";

    public static string TipBox = "TipBox";

    /// <summary>
    /// Distinct from StopCamera above; its value is a separate tag string, not a variant of that
    /// one.
    /// </summary>
    public static string StopCameraTutorial = "TutorialStopCamera";
    #endregion
}
