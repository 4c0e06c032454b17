/*
 * Builds an endless side-scrolling road for the runner by loading road prefabs from Resources,
 * instantiating them under this object and placing each one so that its "leftend" child meets the
 * world x held in currentRightMost. OnGameStartState must run first: it finds the runner, picks
 * the scene order and a trunk order (indices into a per-scene prefab-name array), spawns the first
 * piece and loads the background. FixedUpdate then spawns at most one piece per step once the
 * runner is within a look-ahead distance of currentRightMost, choosing the tutorial, adventure,
 * shape-shift, QTE or normal generator from GameState flags and event-set fields, and destroys
 * pieces that fall far behind. GameEventManager handlers, subscribed in Start and removed in
 * OnDestroy, switch modes and rebuild the road. GetRebornPoint and RunnerReborn walk platformList
 * to put a dead runner back at a piece boundary.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
public class PlatformGenerator : MonoBehaviour
{
	//walk TRUNK顺序
	int[] iceworldEasyTrunkOrder1 = new int[]{2,15,3,5,4,11};
	/// <summary>
	/// The *TrunkOrder arrays hold trunk numbers, not array indices; GenerateRandomTrunkOrder pads
	/// each number to two digits and collects every index in the scene's name array whose name
	/// contains it, so one number can expand to several consecutive "-1", "-2" pieces.
	/// </summary>
	int[] iceworldEasyTrunkOrder2 = new int[]{3,15,14,13,2,11};
	int[] forestNormalTrunkOrder1 = new int[]{9,13,11,4,12};
	int[] forestNormalTrunkOrder2 = new int[]{12,13,9,4,11};
	int[] desertNormalTrunkOrder2;
	int[] forestHardTrunkOrder1 = new int[]{13,3,7,4,10,11};
	int[] iceworldHardTrunkOrder1 = new int[]{15,6,7,5,8,9};
	int[] iceworldHardTrunkOrder2 = new int[]{15,10,12,13,6,7};	
	/// <summary>
	/// Assigned by GetShapeShiftReplacePlatform from iCurrentGameScene and stays null until that
	/// runs.
	/// </summary>
	string[] strShapeShiftTrunks;
	/// <summary>
	/// Prefab names under "Guankaroads/" that iCurrentTrunkOrder indexes in tutorial and adventure
	/// mode.
	/// </summary>
	string[] strCurrentAdventureTrunkArray;
	/// <summary>
	/// Scene ids in the order endless mode visits them; GeneratePlatform walks it with
	/// iCurrentGameScendIndex.
	/// </summary>
	int[] iCurrentSceneOrder ;
	/// <summary>
	/// Scene id 1 to 6, used to pick the name arrays, the QTE prefab (at index scene - 1), the
	/// background, the music and the shape-shift piece.
	/// </summary>
	int iCurrentGameScene;
	/// <summary>
	/// Position in iCurrentSceneOrder, wrapped by GeneratePlatform with a modulo.
	/// </summary>
	int iCurrentGameScendIndex;
	/// <summary>
	/// Position in iCurrentTrunkOrder; FixedUpdate increments it after adventure and normal
	/// generation, while GenerateTutorialPlatform increments it itself and only for scripted
	/// pieces.
	/// </summary>
	int iCurrentTrunkIndex ;
	GameObject[] iCurrentTrunkArray;
	/// <summary>
	/// Indices into whichever name array the current mode uses, not trunk numbers.
	/// </summary>
	int[] iCurrentTrunkOrder;
	
	public GameObject dungeonDefaultTrunk;
	int[] sceneOrder1 = new int[]{1,2,3,4};
	int[] sceneOrder2 = new int[]{2,1,4,3};
	int[] sceneOrder3 = new int[]{4,3,2,1};
	int[] sceneOrder4 =  new int[]{3,4,1,2};
	int[] sceneOrder5 =  new int[]{3,5,4,6,2,1};
	
	private GameObject runner;
	public Vector3 startPoint;
	Vector3 runnerPosition;
	GameObject currentPlatform;
	/// <summary>
	/// World x of the right edge of the newest piece; every generator places its next piece so that
	/// the piece's leftend lands here, then advances the value by that piece's width.
	/// </summary>
	float currentRightMost = 0;
	/// <summary>
	/// Look-ahead distance: outside QTE mode a new piece is spawned once runner x plus this value
	/// passes currentRightMost.
	/// </summary>
	public float forwardOffset = 10;	
	/// <summary>
	/// Gap added before a piece that starts a new trunk group (see GeneratePlatform).
	/// </summary>
	public float spaceOffset = 10;
	/// <summary>
	/// A piece is destroyed once its rightend is more than this far behind the runner.
	/// </summary>
	public float removeDistance = 10;
	Runner runnerClass = null;	
	GameObject iCurrentBg;
	GameObject iNextBg;
	public GameObject[] bgPrefabs;
	public GameObject water;
	GameLogic gameLogic;
	public GameObject desertBuldings;
	int testcount;
	Vector3 qteBoxSize;
	Vector3 qteBoxoffset;
	/// <summary>
	/// Live road pieces in spawn order; GetRebornPoint relies on that order to find the piece under
	/// the runner and the one after it.
	/// </summary>
	List<GameObject> platformList = new List<GameObject>();	
	List<GameObject> qtePlatformList = new List<GameObject>();	
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so this becomes 2 or 3.
	/// </summary>
	int iCongraIndex = 2;
	
	int[] forestEasyTrunks = new int[]{2,3,5,9,12};
	int[] forestNormalTrunks = new int[]{9,11,12,13};
	int[] forestHardTrunks = new int[]{3,6,7,8,10,11};
	int[] forestBianshenTrunks = new int[]{4};
	int[] forestXuepingTrunks = new int[]{13};
	//沙漠
	int[] desertEasyTrunks = new int[]{2,4,6,7,11,13,15,19,22};
	int[] desertNormalTrunks = new int[]{2,5,12,15,7};
	int[] desertHardTrunks = new int[]{3,5,9,10,12,14,16,17,18,21};
	int[] desertBianshenTrunks = new int[]{8,20};
	int[] desertXuepingTrunks = new int[]{23};
	//DUNGEON
	int[] dungeonEasyTrunks = new int[]{2,4,9,14,18};
	int[] dungeonNormalTrunks = new int[]{2,4,8};
	int[] dungeonHardTrunks = new int[]{3,5,6,7,8,11,12,13,15,17};
	int[] dungeonBianshenTrunks = new int[]{10,16};
	int[] dungeonXuepingTrunks = new int[]{19};
	//皇宫
	int[] palaceEasyTrunks = new int[]{2,4,6,9,12,17};
	int[] palaceNormalTrunks = new int[]{1,2,7,10};
	int[] palaceHardTrunks = new int[]{3,5,7,10,11,13,14,15,16,18};
	int[] palaceBianshenTrunks = new int[]{8,19};
	int[] palaceXuepingTrunks = new int[]{20};
	//皇宫外
	int[] palaceOutEasyTrunks = new int[]{2,4,8,9,12,16,17,18};
	int[] palaceOutNormalTrunks = new int[]{2,5,6,8};
	int[] palaceOutHardTrunks = new int[]{3,5,7,10,11,13,14,15,19,21};
	int[] palaceOutBianshenTrunks = new int[]{6,20};
	int[] palaceOutXuepingTrunks = new int[]{22};	
	
	int[] iceworldEasyTrunks = new int[]{2,3,4,11,14};
	int[] iceworldNormalTrunks = new int[]{1,2,4,5};
	int[] iceworldHardTrunks = new int[]{6,7,8,9,10,12};
	int[] iceworldBianshenTrunks = new int[]{5,13};
	int[] iceworldXuepingTrunks = new int[]{15};
	
	int[] forestEasyTrunkOrder1 = new int[]{2,13,3,5,4,6};
	int[] forestEasyTrunkOrder2 = new int[]{7,13,8,9,4,12};
	
	int[] desertEasyTrunkOrder1 = new int[]{7,23,15,24,8,3};
	int[] desertEasyTrunkOrder2 = new int[]{6,23,26,2,20,19};
	
	int[] dungeonEasyTrunkOrder1 = new int[]{23,19,18,10};
	int[] dungeonEasyTrunkOrder2 = new int[]{21,19,20,16};
	
	int[] palaceOutEasyTrunkOrder1 = new int[]{2,22,4,6,15};
	int[] palaceOutEasyTrunkOrder2 = new int[]{16,22,10,20,16,18};
	
	int[] palaceEasyTrunkOrder1 = new int[]{12,20,2,8,17};
	int[] palaceEasyTrunkOrder2 = new int[]{2,20,6,19,17};
	
	int[] desertNormalTrunkOrder1 = new int[]{22,23,21,9,8,10,4,14};
	
	int[] dungeonNormalTrunkOrder1 = new int[]{2,19,5,6,10,9,17};
	int[] dungeonNormalTrunkOrder2 = new int[]{5,19,14,16,17,2,6};
	
	int[] palaceOutNormalTrunkOrder1 = new int[]{8,22,19,6,3};
	int[] palaceOutNormalTrunkOrder2 = new int[]{9,22,21,20,17,8,13};
	
	int[] palaceNormalTrunkOrder1 = new int[]{15,20,3,8,4,9};
	int[] palaceNormalTrunkOrder2 = new int[]{18,20,4,19,11,15};
	
	int[] iceWorldNormalTrunkOrder1 = new int[]{4,15,7,8,5,10,11};
	int[] iceWorldNormalTrunkOrder2 = new int[]{9,15,10,13,4,7,8};
	
	int[] forestHardTrunkOrder2 = new int[]{3,8,6,9,13};
	int[] desertHardTrunkOrder1 = new int[]{23,5,16,8,12};
	int[] desertHardTrunkOrder2 = new int[]{23,13,11,20,17,18};
	int[] dungeonHardTrunkOrder1 = new int[]{19,3,8,10,7,11};
	int[] dungeonHardTrunkOrder2 = new int[]{19,12,16,13,15};
	int[] palaceOutHardTrunkOrder1 = new int[]{22,5,6,11,7,14};
	int[] palaceOutHardTrunkOrder2 = new int[]{22,13,20,12,13};
	
	int[] palaceHardTrunkOrder1 = new int[]{20,5,7,8,16};
	int[] palaceHardTrunkOrder2 = new int[]{20,10,13,19,14,5,7};

	//adventure 
	string[] strAdventureDefaultTrunks = new string[]{
		"guanqia01-1","guanqia02-1","guanqia03-1","guanqia04-1","guanqia05-1","guanqia06-1",
		"guanqia07-1","guanqia08-1","guanqia09-1","guanqia10-1","guanqia11-1","guanqia12-1",
		"guanqia13-1","guanqia14-1","guanqia15-1","guanqia16-1","guanqia17-1","guanqia18-1",
		"guanqia19-1","guanqia20-1","guanqia21-1","guanqia22-1","guanqia23-1","guanqia24-1",
		"guanqia25-1","guanqia26-1"
	};
	
	/// <summary>
	/// Element 0 is the first tutorial piece spawned by OnGameStartState; the rest are reached
	/// through AdventureLevelData.tutorialChunkOrder.
	/// </summary>
	string[] strTutorialTrunks = new string[]{
		"start","tutor_1","tutor_2","tutor_3","tutor_4",
	};
	/// <summary>
	/// While bNeedLoopPlatform is true, GenerateTutorialPlatform picks one of these with
	/// Random.Range(0,5), so the list must keep at least five entries.
	/// </summary>
	string[] strTutorialLoopTrunks = new string[]{
		"xunhuan_1","xunhuan_2","xunhuan_21","xunhuan_22","xunhuan_23"
	};
	/// <summary>
	/// Indexed by iCurrentGameScene - 1, so the order must match scene ids 1 to 6.
	/// </summary>
	string[] strQteLoopTrunks =  new string[]{
		"Forest_qte","Desert_qte","Dungeon_qte","Palace_qte","Palaceoutside_qte","Snow_qte",
	};

	/// <summary>
	/// The shape-shift arrays each hold a single name, so one shape-shift piece is placed per
	/// activation and the next GenerateShapeShiftPlatform call finds index 1 past the end and
	/// leaves shape-shift mode.
	/// </summary>
	string[] strShapeShiftDesertTrunks = new string[]{
		"DesertTrunk",
	};
	string[] strShapeShiftForestTrunks = new string[]{
		"ForestTrunk",
	};
	string[] strShapeShiftDungeonTrunks = new string[]{
		"DungeonTrunk",
	};
	string[] strShapeShiftPalaceTrunks = new string[]{
		"PalaceTrunk",
	};
	string[] strShapeShiftPalaceOutTrunks = new string[]{
		"PalaceoutsideTrunk",
	};
	string[] strShapeShiftIceTrunks = new string[]{
		"SnowTrunk",
	};
	
	/// <summary>
	/// Per-level name arrays for adventure mode, returned by GetCurrentLevelTrunk for levels 1 to
	/// 26.
	/// </summary>
	string[] strAdventureLevel1Trunks = new string[]{
		"guanqia01-1","guanqia01-2",
	};

	string[] strAdventureLevel2Trunks = new string[]{
		"guanqia02-1","guanqia02-2","guanqia02-3",
	};
	
	string[] strAdventureLevel3Trunks = new string[]{
		"guanqia03-1","guanqia03-2","guanqia03-3","guanqia03-4", "guanqia03-5",
	};
	
	string[] strAdventureLevel4Trunks = new string[]{
		"guanqia04-1","guanqia04-2","guanqia04-3","guanqia04-4", "guanqia04-5",
	};
	
	string[] strAdventureLevel5Trunks = new string[]{
		"guanqia05-1","guanqia05-2","guanqia05-3","guanqia05-4", "guanqia05-5",
	};
	
	string[] strAdventureLevel6Trunks = new string[]{
		"guanqia06-1","guanqia06-2","guanqia06-3","guanqia06-4",
	};
	
	string[] strAdventureLevel7Trunks = new string[]{
		"guanqia07-1","guanqia07-2","guanqia07-3","guanqia07-4", "guanqia07-5",
	};
	
	string[] strAdventureLevel8Trunks = new string[]{
		"guanqia08-1","guanqia08-2","guanqia08-3","guanqia08-4", "guanqia08-5", "guanqia08-6"
	};
	
	string[] strAdventureLevel9Trunks = new string[]{
		"guanqia09-1","guanqia09-2","guanqia09-3","guanqia09-4", "guanqia09-5",
	};
	
	string[] strAdventureLevel10Trunks = new string[]{
		"guanqia10-1","guanqia10-2","guanqia10-3","guanqia10-4", "guanqia10-5", "guanqia10-6", "guanqia10-7"
	};
	
	string[] strAdventureLevel11Trunks = new string[]{
		"guanqia11-1","guanqia11-2","guanqia11-3","guanqia11-4", "guanqia11-5", "guanqia11-6", "guanqia11-7"
	};
	
	string[] strAdventureLevel12Trunks = new string[]{
		"guanqia12-1","guanqia12-2","guanqia12-3","guanqia12-4", "guanqia12-5"
	};
	
	string[] strAdventureLevel13Trunks = new string[]{
		"guanqia13-1","guanqia13-2","guanqia13-3","guanqia13-4", "guanqia13-5", "guanqia13-6", "guanqia13-7"
	};
	
	string[] strAdventureLevel14Trunks = new string[]{
		"guanqia14-1","guanqia14-2","guanqia14-3","guanqia14-4", "guanqia14-5", "guanqia14-6", "guanqia14-7", "guanqia14-8",
	};
	
	string[] strAdventureLevel15Trunks = new string[]{
		"guanqia15-1","guanqia15-2","guanqia15-3","guanqia15-4", "guanqia15-5", "guanqia15-6", "guanqia15-7", "guanqia15-8",
	};
	
	string[] strAdventureLevel16Trunks = new string[]{
		"guanqia16-1","guanqia16-2","guanqia16-3","guanqia16-4", "guanqia16-5", "guanqia16-6", "guanqia16-7",
	};

	string[] strAdventureLevel17Trunks = new string[]{
		"guanqia17-1","guanqia17-2","guanqia17-3","guanqia17-4", "guanqia17-5", "guanqia17-6",
	};
	
	string[] strAdventureLevel18Trunks = new string[]{
		"guanqia18-1","guanqia18-2","guanqia18-3","guanqia18-4", "guanqia18-5", "guanqia18-6"
	};
	
	string[] strAdventureLevel19Trunks = new string[]{
		"guanqia19-1","guanqia19-2","guanqia19-3","guanqia19-4", "guanqia19-5", "guanqia19-6",
	};
	
	string[] strAdventureLevel20Trunks = new string[]{
		"guanqia20-1","guanqia20-2","guanqia20-3","guanqia20-4", "guanqia20-5", "guanqia20-6", "guanqia20-7",
	};
	
	string[] strAdventureLevel21Trunks = new string[]{
		"guanqia21-1","guanqia21-2","guanqia21-3","guanqia21-4", "guanqia21-5", "guanqia21-6", "guanqia21-7","guanqia21-8"
	};
	
	string[] strAdventureLevel22Trunks = new string[]{
		"guanqia22-1","guanqia22-2","guanqia22-3","guanqia22-4", "guanqia22-5", "guanqia22-6", "guanqia22-7", "guanqia22-8",
		"guanqia22-9"
	};

	string[] strAdventureLevel23Trunks = new string[]{
		"guanqia23-1","guanqia23-2","guanqia23-3","guanqia23-4", "guanqia23-5", "guanqia23-6",
	};
	
	string[] strAdventureLevel24Trunks = new string[]{
		"guanqia24-1","guanqia24-2","guanqia24-3","guanqia24-4", "guanqia24-5", "guanqia24-6", "guanqia24-7"
	};
	
	string[] strAdventureLevel25Trunks = new string[]{
		"guanqia25-1","guanqia25-2","guanqia25-3","guanqia25-4", "guanqia25-5"
	};
	
	string[] strAdventureLevel26Trunks = new string[]{
		"guanqia26-1","guanqia26-2","guanqia26-3","guanqia26-4", "guanqia26-5"
	};
	
	
	/// <summary>
	/// Names under "newroad/"; index 0 is the first piece of an endless run in this scene, and a
	/// trunk split into "-1"/"-2" parts occupies consecutive indices so a substring match keeps the
	/// parts in order.
	/// </summary>
	string[] strForestTrunkArray = new string[]{"ForestTrunk01","ForestTrunk02","ForestTrunk03","ForestTrunk04","ForestTrunk05","ForestTrunk06","ForestTrunk07","ForestTrunk08","ForestTrunk09","ForestTrunk10","ForestTrunk11-1","ForestTrunk11-2",
		"ForestTrunk12-1","ForestTrunk12-2","ForestTrunk13",
	};
	string[] strDesertTrunkArray = new string[]{
		"DesertTrunk01","DesertTrunk02","DesertTrunk03","DesertTrunk04","DesertTrunk05","DesertTrunk06","DesertTrunk07","DesertTrunk08-1","DesertTrunk08-2",
		"DesertTrunk09","DesertTrunk10","DesertTrunk11","DesertTrunk12-1","DesertTrunk12-2","DesertTrunk13","DesertTrunk14","DesertTrunk15",
		"DesertTrunk16","DesertTrunk17","DesertTrunk18","DesertTrunk19","DesertTrunk20","DesertTrunk21","DesertTrunk22","DesertTrunk23",
		"DesertTrunk24","DesertTrunk25","DesertTrunk26",
	};
	string[] strDungeonTrunkArray = new string[]{
		"DungeonTrunk01","DungeonTrunk02","DungeonTrunk03","DungeonTrunk04","DungeonTrunk05","DungeonTrunk06","DungeonTrunk07-1",
		"DungeonTrunk07-3","DungeonTrunk08","DungeonTrunk09","DungeonTrunk10-1","DungeonTrunk10-2","DungeonTrunk11",
		"DungeonTrunk12-1","DungeonTrunk12-2","DungeonTrunk13","DungeonTrunk14-1","DungeonTrunk14-2","DungeonTrunk15-1",
		"DungeonTrunk15-2","DungeonTrunk16","DungeonTrunk17","DungeonTrunk18-1","DungeonTrunk18-2","DungeonTrunk18-3",
		"DungeonTrunk19","DungeonTrunk20-1","DungeonTrunk20-2","DungeonTrunk20-3","DungeonTrunk21-1","DungeonTrunk21-2","DungeonTrunk22-1",
		"DungeonTrunk22-2","DungeonTrunk23"
	};
	string[] strPalaceTrunkArray = new string[]{
		"PalaceTrunk01","PalaceTrunk02-1","PalaceTrunk02-2","PalaceTrunk03-1","PalaceTrunk03-2","PalaceTrunk04-1","PalaceTrunk04-2"
		,"PalaceTrunk05","PalaceTrunk06-1","PalaceTrunk06-2","PalaceTrunk07-1","PalaceTrunk07-2","PalaceTrunk07-3","PalaceTrunk08",
		"PalaceTrunk09-1","PalaceTrunk09-2","PalaceTrunk10","PalaceTrunk11-1","PalaceTrunk11-2","PalaceTrunk12",
		"PalaceTrunk13","PalaceTrunk14","PalaceTrunk15","PalaceTrunk16-1","PalaceTrunk16-2","PalaceTrunk16-3","PalaceTrunk17",
		"PalaceTrunk18","PalaceTrunk19","PalaceTrunk20","PalaceTrunk21-1","PalaceTrunk21-2","PalaceTrunk22-1","PalaceTrunk22-2",
	};
	string[] strPalaceoutTrunkArray = new string[]{
		"PalaceoutsideTrunk01","PalaceoutsideTrunk02","PalaceoutsideTrunk03-1","PalaceoutsideTrunk03-2","PalaceoutsideTrunk03-3",
		"PalaceoutsideTrunk04-1","PalaceoutsideTrunk04-2","PalaceoutsideTrunk05-1","PalaceoutsideTrunk05-2","PalaceoutsideTrunk06",
		"PalaceoutsideTrunk07","PalaceoutsideTrunk08","PalaceoutsideTrunk09","PalaceoutsideTrunk10-1","PalaceoutsideTrunk10-2",
		"PalaceoutsideTrunk11","PalaceoutsideTrunk12","PalaceoutsideTrunk13-1","PalaceoutsideTrunk13-2","PalaceoutsideTrunk14",
		"PalaceoutsideTrunk15","PalaceoutsideTrunk16","PalaceoutsideTrunk17","PalaceoutsideTrunk18","PalaceoutsideTrunk19-1",
		"PalaceoutsideTrunk19-2","PalaceoutsideTrunk20","PalaceoutsideTrunk21-1","PalaceoutsideTrunk21-2","PalaceoutsideTrunk22",
	};
	string[] strIceworldTrunkArray = new string[]{
		"SnowTrunk01","SnowTrunk02","SnowTrunk03-1","SnowTrunk03-2","SnowTrunk04","SnowTrunk05",
		"SnowTrunk06","SnowTrunk07","SnowTrunk08","SnowTrunk09","SnowTrunk10-1","SnowTrunk10-2","SnowTrunk11",
		"SnowTrunk12-1","SnowTrunk12-2","SnowTrunk12-3","SnowTrunk12-4","SnowTrunk13","SnowTrunk14","SnowTrunk15"
	};
	
	/// <summary>
	/// In tutorial mode, true means the next piece is a random loop piece; HandleEndTutorialLoop
	/// clears it and GenerateTutorialPlatform sets it again after one scripted piece.
	/// </summary>
	bool bNeedLoopPlatform = true;
	
	/// <summary>
	/// Returned by GetQtePlatformPos; starts as the zero vector and is only rewritten inside
	/// GenerateQtePlatform.
	/// </summary>
	Vector3 qteFirstPlatformPos = new Vector3();
	
	public void SetRunner(GameObject value)
	{
		runner = value;
	}
	
	public GameObject  GetRunner()
	{
		return runner;
	}
	
	/// <summary>
	/// Subscriptions here are paired with removals in OnDestroy; GameEventManager's events are
	/// reached through the class, so a handler left attached would outlive this component.
	/// </summary>
	void  Start()
	{
		iCongraIndex = UnityEngine.Random.Range(2,4);
		
		GameEventManager.EndTutorialLoop += HandleEndTutorialLoop;
		GameEventManager.EnterQteMode += HandleEnterQteMode;
		GameEventManager.ExitQteMode += HandleExitQteMode;
		GameEventManager.ReplacePlatform += HandleReplacePlatform;
		GameEventManager.ShapeShiftReplacePlatform += HandleShapeShiftReplacePlatform;
	}
	
	/// <summary>
	/// Maps the scene id to its one-name shape-shift array; an id outside 1 to 6 leaves the
	/// previous array in place.
	/// </summary>
	void GetShapeShiftReplacePlatform()
	{
		if(iCurrentGameScene == 1)
		{
			strShapeShiftTrunks = strShapeShiftForestTrunks;
		}
		else if(iCurrentGameScene == 2)
		{
			strShapeShiftTrunks = strShapeShiftDesertTrunks;
		}
		else if(iCurrentGameScene == 3)
		{
			strShapeShiftTrunks = strShapeShiftDungeonTrunks;
		}
		else if(iCurrentGameScene == 4)
		{
			strShapeShiftTrunks = strShapeShiftPalaceTrunks;
		}
		else if(iCurrentGameScene == 5)
		{
			strShapeShiftTrunks = strShapeShiftPalaceOutTrunks;
		}
		else if(iCurrentGameScene == 6)
		{
			strShapeShiftTrunks = strShapeShiftIceTrunks;
		}
		
	}
	/// <summary>
	/// Only sets flags; the rebuild happens on the next FixedUpdate, which calls
	/// GenerateFirstShapeShiftPlatform because the count is 0, and only outside tutorial and
	/// adventure mode.
	/// </summary>
	void HandleShapeShiftReplacePlatform()
	{
		Debug.Log("HandleShapeShiftReplacePlatform");
		bInForceShapeShife = true;
		iShapeShiftPlatformCount = 0;
		
	}
	/// <summary>
	/// Clears the road and puts the shape-shift piece directly under the runner, unlike the other
	/// generators, which append at currentRightMost.
	/// </summary>
	void GenerateFirstShapeShiftPlatform()
	{
		iShapeShiftPlatformCount = 0;
		if(platformList == null)
			return;
		
		// Zeroes the camera's yaw before the new road appears.
		var originCamRot = Camera.main.transform.localEulerAngles;
		originCamRot.y = 0;
		Camera.main.transform.localEulerAngles = originCamRot;
		
		// GameObject.Destroy is deferred to the end of the frame, so childCount does not shrink
		// during this loop and every child is visited.
		for(int i = 0; i < transform.childCount;i++)
		{
			var child = transform.GetChild(i).gameObject;
			GameObject.Destroy(child);
			child = null;
		}
		
		for(int i = 0;i < platformList.Count;i++)
		{
			var item = platformList[i];	
			platformList.RemoveAt(i);
			GameObject.Destroy(item);					
			item = null;
		}
		Debug.Log("GenerateFirstShapeShiftPlatform ");
		GetShapeShiftReplacePlatform();
		
		// The count was reset to 0 above, so entry 0 of the scene's shape-shift array is loaded.
		string path = "bianshenroads/" + strShapeShiftTrunks[iShapeShiftPlatformCount];
			
		GameObject go = null;
		var prefab = Resources.Load(path);					
		go = (GameObject)Instantiate(prefab);
		prefab = null;	
		go.transform.parent = transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = Vector3.one;	
		Transform leftEnd = go.transform.FindChild("leftend");
		Transform rightEnd = go.transform.FindChild("rightend");
		
		Vector3 pos =Vector3.zero;	
		// The piece is placed with zero rotation and unit local scale so its local end offsets are
		// added straight to world x. Example: runner x 100 and leftend local x -5 give piece x
		// 104.5, putting leftend at 99.5, half a unit behind the runner.
		pos.x = runner.transform.position.x - leftEnd.localPosition.x - 0.5f;
		go.transform.position = pos;
		
		// Right edge taken from the piece's own position plus the rightend offset, since this
		// piece does not start at the old currentRightMost.
		currentRightMost = go.transform.position.x + rightEnd.localPosition.x;
		Debug.Log(" HandleReplacePlatform runnerPosition x " + runnerPosition.x + " forward " + qteforwardoffset + " right most " + currentRightMost);
		platformList.Add(go);
		
		// With the count at 1, FixedUpdate no longer calls this method, and the next
		// GenerateShapeShiftPlatform call sees index 1 beyond the one-entry array, clears
		// bInForceShapeShife and lets GeneratePlatform take over.
		iShapeShiftPlatformCount++;
	}
	
	/// <summary>
	/// Replaces the whole road with one QTE loop piece for the current scene, placed with its
	/// origin at the runner's x; bInQteMode is set by GeneratePlatform, not here.
	/// </summary>
	void HandleReplacePlatform()
	{
		Debug.Log("HandleReplacePlatform");
		if(platformList == null)
			return;
		
		var originCamRot = Camera.main.transform.localEulerAngles;
		originCamRot.y = 0;
		Camera.main.transform.localEulerAngles = originCamRot;
		
		for(int i = 0; i < transform.childCount;i++)
		{
			var child = transform.GetChild(i).gameObject;
			GameObject.Destroy(child);
			child = null;
		}
		
		for(int i = 0;i < platformList.Count;i++)
		{
			var item = platformList[i];	
			platformList.RemoveAt(i);
			GameObject.Destroy(item);					
			item = null;
		}
		
		string path = "qteroad/" + strQteLoopTrunks[iCurrentGameScene - 1];
		
		GameObject go = null;
		var prefab = Resources.Load(path);					
		go = (GameObject)Instantiate(prefab);
		prefab = null;	
		go.transform.parent = transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = Vector3.one;	
		Transform leftEnd = go.transform.FindChild("leftend");
		Transform rightEnd = go.transform.FindChild("rightend");
		
		Vector3 pos =Vector3.zero;	
		pos.x = runner.transform.position.x;
		go.transform.position = pos;
		
		// The piece sits at pos.x, so its right edge is pos.x plus the rightend local offset.
		currentRightMost = pos.x + rightEnd.localPosition.x;
		// The counter restarts and is then raised to 1 for the piece just placed, so later
		// GenerateQtePlatform calls take their iQteRoadCount > 0 branch.
		iQteRoadCount = 0;
		platformList.Add(go);	
		
		iQteRoadCount++;
		
		// Makes the runner's rigidbody respond to physics again.
		runner.rigidbody.isKinematic = false;
		
	}
	
	int iQteRoadCount = 0;
	
	/// <summary>
	/// Clearing the flag sends FixedUpdate back to the forwardOffset look-ahead and the normal
	/// generators.
	/// </summary>
	void HandleExitQteMode()
	{
		bInQteMode = false;
	}
	
	/// <summary>
	/// Does nothing; GeneratePlatform sets bInQteMode itself when it raises this event.
	/// </summary>
	void HandleEnterQteMode()
	{
		
	}
	
	bool bInForceShapeShife = false;
	int iShapeShiftPlatformCount = 0;
	
	GameObject shiftGo;
	/// <summary>
	/// A param of 5 ends the tutorial and hands off to the main scene through ActionCtrl; any other
	/// value stops loop pieces, so the next tutorial piece is the scripted one, and moves and zooms
	/// the camera.
	/// </summary>
	void HandleEndTutorialLoop(int param)
	{
		if(param != 5)
		{
			bNeedLoopPlatform = false;
						
			Camera.main.GetComponent<CameraTrack>().RotateCamera(0.1f,0f,0f,0.6f);
			Camera.main.GetComponent<CameraTrack>().MoveCameraY(0.9f,-2.5f,0.6f,0f);
			
			Camera.main.GetComponent<CameraTrick>().ZoomOut(0.6f,20f);
		}
		else
		{
			runner.GetComponent<ActionCtrl>().GotoMainScene();
			
			GameState.isTutorialMode = false;		
		}	
	}
	
	/// <summary>
	/// Unsubscribes every handler added in Start and drops the tutorial flag so a later scene does
	/// not start in tutorial mode.
	/// </summary>
	void OnDestroy()
	{
		GameEventManager.EndTutorialLoop -= HandleEndTutorialLoop;
		GameEventManager.EnterQteMode -= HandleEnterQteMode;
		GameEventManager.ExitQteMode -= HandleExitQteMode;
		GameEventManager.ReplacePlatform -= HandleReplacePlatform;
		GameEventManager.ShapeShiftReplacePlatform -= HandleShapeShiftReplacePlatform;
		
		if(GameState.isTutorialMode)
		{
			GameState.isTutorialMode = false;
		}
		
		for(int i = 0;i < platformList.Count;i++)
		{
			var item = platformList[i];	
			platformList.Remove(item);
			item = null;
		}
	}
	
	
	//iSceneId 0,1:easy 2:normal other:hard
	int[] GenerateRandomTrunkOrder(int iScene,int iSceneId,bool bFirst = false)
	{
		// Three independent coin flips choose one of two easy, normal and hard orders for the
		// scene (desert always uses its first normal order), then iSceneId picks the difficulty:
		// bFirst or 0/1 easy, 2 normal, anything else hard. GeneratePlatform passes the scene
		// index before wrapping, so the second scene is easy, the third normal and the fourth and
		// later, including every scene after a wrap, hard.
		Debug.Log("GenerateRandomTrunkOrder called " + iScene + "  ");
		int[] random = null;
		string[] iCurrentTrunkArray = null;
		int[] easyRandomOrder1 = null;
		int[] normalOrder = null;
		int[] hardOrder = null;
		float p = UnityEngine.Random.value;
		float p2 = UnityEngine.Random.value;
		float p3 = UnityEngine.Random.value;
		// iScene must be 1 to 6; any other value leaves every order and the name array null.
		if(iScene == 1)
		{

			if(p < 0.5f)
			{
				easyRandomOrder1 = forestEasyTrunkOrder1;
			}
			else
			{
				easyRandomOrder1 = forestEasyTrunkOrder2;
			}
			if(p2 < 0.5f)
			{
				normalOrder = forestNormalTrunkOrder1;
			}
			else
			{
				normalOrder = forestNormalTrunkOrder2;
			}
			if(p3 < 0.5f)
			{
				hardOrder = forestHardTrunkOrder1;
			}
			else
			{
				hardOrder = forestHardTrunkOrder2;
			}
			
			iCurrentTrunkArray = strForestTrunkArray;
		}
		else if(iScene == 2)
		{
			if(p < 0.5f)
			{
				easyRandomOrder1 = desertEasyTrunkOrder1;
			}
			else
			{
				easyRandomOrder1 = desertEasyTrunkOrder2;
			}
			
			normalOrder = desertNormalTrunkOrder1;
			
			if(p3 < 0.5f)
			{
				hardOrder = desertHardTrunkOrder1;
			}
			else
			{
				hardOrder = desertHardTrunkOrder2;
			}
			iCurrentTrunkArray = strDesertTrunkArray;
		}
		else if(iScene == 3)
		{
			if(p < 0.5f)
			{
				easyRandomOrder1 = dungeonEasyTrunkOrder1;
			}
			else
			{
				easyRandomOrder1 = dungeonEasyTrunkOrder2;
			}
			if(p2 < 0.5f)
			{
				normalOrder = dungeonNormalTrunkOrder1;
			}
			else
			{
				normalOrder = dungeonNormalTrunkOrder2;
			}
			if(p3 < 0.5f)
			{
				hardOrder = dungeonHardTrunkOrder1;
			}
			else
			{
				hardOrder = dungeonHardTrunkOrder2;
			}
			
			iCurrentTrunkArray = strDungeonTrunkArray;
		}
		else if(iScene == 4)
		{
			if(p < 0.5f)
			{
				easyRandomOrder1 = palaceEasyTrunkOrder1;
			}
			else
			{
				easyRandomOrder1 = palaceEasyTrunkOrder2;
			}
			if(p2 < 0.5f)
			{
				normalOrder = palaceNormalTrunkOrder1;
			}
			else
			{
				normalOrder = palaceNormalTrunkOrder2;
			}
			if(p3 < 0.5f)
			{
				hardOrder = palaceHardTrunkOrder1;
			}
			else
			{
				hardOrder = palaceHardTrunkOrder2;
			}
			
			iCurrentTrunkArray = strPalaceTrunkArray;
		}
		else if(iScene == 5)
		{
			if(p < 0.5f)
			{
				easyRandomOrder1 = palaceOutEasyTrunkOrder1;
			}
			else
			{
				easyRandomOrder1 = palaceOutEasyTrunkOrder2;
			}
			if(p2 < 0.5f)
			{
				normalOrder = palaceOutNormalTrunkOrder1;
			}
			else
			{
				normalOrder = palaceOutNormalTrunkOrder2;
			}
			if(p3 < 0.5f)
			{
				hardOrder = palaceOutHardTrunkOrder1;
			}
			else
			{
				hardOrder = palaceOutHardTrunkOrder2;
			}
			
			iCurrentTrunkArray = strPalaceoutTrunkArray;
		}
		else if(iScene == 6)
		{
			if(p < 0.5f)
			{
				easyRandomOrder1 = iceworldEasyTrunkOrder1;
			}
			else
			{
				easyRandomOrder1 = iceworldEasyTrunkOrder2;
			}
			if(p2 < 0.5f)
			{
				normalOrder = iceWorldNormalTrunkOrder1;
			}
			else
			{
				normalOrder = iceWorldNormalTrunkOrder2;
			}
			if(p3 < 0.5f)
			{
				hardOrder = iceworldHardTrunkOrder1;
			}
			else
			{
				hardOrder = iceworldHardTrunkOrder2;
			}
			
			iCurrentTrunkArray = strIceworldTrunkArray;
		}
		
		// bFirst wins over iSceneId, so the opening scene of a run always gets an easy order.
		if(bFirst)
		{
			random = easyRandomOrder1;
		}
		else if(iSceneId == 1 || iSceneId == 0)
		{
			random = easyRandomOrder1;
		}
		else if(iSceneId == 2)
		{
			random = normalOrder;
		}
		else
		{
			random = hardOrder;
		}
		
		
		// Worked example for forest with order {9,13,11,4,12}: "09" matches index 8, "13" index
		// 14, "11" matches "ForestTrunk11-1" and "11-2" at 10 and 11, "04" index 3 and "12"
		// indices 12 and 13, giving {8,14,10,11,3,12,13}.
		List<int> trunkOrders = new List<int>();
		for(int i = 0;i < random.Length; i++)
		{
			// PadLeft turns 9 into "09" so single digits match the two-digit part of the prefab
			// names; 13 stays "13".
			string trunkId = random[i].ToString().PadLeft(2,'0');
			for(int j = 0;j < iCurrentTrunkArray.Length;j++)
			{
				
				// Every name containing the id is added, in array order, so split trunks come out
				// as consecutive pieces.
				if(iCurrentTrunkArray[j].Contains(trunkId))
				{
					trunkOrders.Add(j);					
				}
			}
		}
		
		int[] result =  trunkOrders.ToArray();
		for(int k = 0;k < result.Length;k++)
		{
			Debug.Log("platform order2 " + result[k].ToString().PadLeft(2,'0'));
		}
		return result;
	}
	
	public void CompleteCurrentScene()
	{
	}
	
	bool bInQteMode = false;
	Vector3 boxsize = Vector3.zero;
	Vector3 offset = Vector3.zero;
	/// <summary>
	/// Shorter look-ahead used while in QTE mode.
	/// </summary>
	float qteforwardoffset = 2.5f;
	
	/// <summary>
	/// Runs once per physics step: optional first shape-shift piece, then at most one new piece if
	/// the runner is close to currentRightMost, then removal of pieces far behind.
	/// </summary>
	void  FixedUpdate () 
	{
		if(!runner)
		{
			return;
		}
		
		runnerPosition = runner.transform.position;
		
		// The first shape-shift piece is only built in endless mode; in tutorial or adventure mode
		// the flag stays set and has no effect on generation below.
		if(bInForceShapeShife)
		{
			if(!GameState.isTutorialMode && !GameState.isAdventureMode)
			{
				if(iShapeShiftPlatformCount == 0)
				{
					GenerateFirstShapeShiftPlatform();
				}
			}
		}
		
		if(bInQteMode)
		{		
			// In QTE mode only QTE loop pieces are added, using qteforwardoffset instead of
			// forwardOffset.
			if (runnerPosition.x + qteforwardoffset > currentRightMost)
			{
				GenerateQtePlatform();
			}
		}
		else
		{					
			// Example: runner x 40, forwardOffset 10 and currentRightMost 45 give 50 > 45, so one
			// piece is spawned this step; the rest follow on later steps.
			if (runnerPosition.x + forwardOffset > currentRightMost)
			{
				if(GameState.isTutorialMode)
				{
					GenerateTutorialPlatform();
				}
				else if(GameState.isAdventureMode)
				{									
					GenerateAdventurePlatform();					
					// Adventure and normal generation advance the trunk index here;
					// GeneratePlatform may itself reset it to 0 when the order is exhausted, and
					// the increment then makes it 1.
					iCurrentTrunkIndex ++;
				}
				else if(bInForceShapeShife)
				{
					GenerateShapeShiftPlatform();
				}
				else
				{					
					GeneratePlatform();					
					iCurrentTrunkIndex ++;
				}
			}
		}
		
		
		// RemoveAt(i--) keeps the loop index on the element that slides into the removed slot.
		// Example: rightend x 20 with removeDistance 10 is removed once the runner passes x 30.
		for(int i = 0;i < platformList.Count;i++)
		{
			var item = platformList[i];
			if (item == null)
				continue;
			var rightEnd = item.transform.FindChild("rightend");
			if (rightEnd.position.x + removeDistance < runnerPosition.x)
			{
				// In tutorial mode only loop and scripted tutorial pieces are removed; other
				// pieces, such as the "start" piece, stay in the list.
				if(GameState.isTutorialMode)
				{
					if(item.name.Contains("xunhuan") || item.name.Contains("tutor"))
					{
						platformList.RemoveAt(i--);
						GameObject.Destroy(item);					
						item = null;
					}
				}
				else
				{
					platformList.RemoveAt(i--);
					GameObject.Destroy(item);					
					item = null;
				}
			}			
		}		
	}
	
	/// <summary>
	/// Returns without spawning once every index of the tutorial order has been used, so the road
	/// ends there.
	/// </summary>
	private void GenerateTutorialPlatform()
	{
		if(iCurrentTrunkIndex > iCurrentTrunkOrder.Length - 1)
		{
			return;
		}
		GameObject go = null;
		
		// Loop pieces consume no index, so the tutorial repeats random loop pieces until
		// HandleEndTutorialLoop clears bNeedLoopPlatform; then one scripted piece consumes an
		// index and looping resumes.
		if(bNeedLoopPlatform)
		{
			int index = UnityEngine.Random.Range(0,5);		
			
	
			string path = "Guankaroads/" + strTutorialLoopTrunks[index];
			go = (GameObject)Instantiate(Resources.Load(path,typeof(GameObject)));
		}
		else
		{
			string path = "Guankaroads/" + strCurrentAdventureTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
			go = (GameObject)Instantiate(Resources.Load(path,typeof(GameObject)));
			
			iCurrentTrunkIndex ++;
			
			bNeedLoopPlatform = true ;
			
		}
		
		// firstCollider is the BoxCollider on the "start" piece's "lu2_10" child, found in
		// OnGameStartState. Each tutorial piece widens it by 40 and shifts its center by 20, half
		// the growth, so the left edge stays put and the right edge moves 40 further: size 10 at
		// center 0 spans -5..5 and becomes size 50 at center 20, spanning -5..45.
		if(firstCollider.size.x > 0)
		{
			boxsize = firstCollider.size;
			offset = firstCollider.center;
			boxsize.x += 40f;
			offset.x += 20f;
			firstCollider.size = boxsize;
			firstCollider.center = offset;
		}
		
		go.transform.parent = transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = Vector3.one;	
		
		Transform leftEnd = go.transform.FindChild("leftend");
		Transform rightEnd = go.transform.FindChild("rightend");
		Vector3 pos = Vector3.zero;
		// The piece was just placed at the origin, so leftEnd.position.x is its left offset.
		// Example: currentRightMost 50 and leftend x -6 put the piece at 56, leftend at 50; a
		// rightend at 8 then gives a width of 14 and a new currentRightMost of 64.
		pos.x = currentRightMost - leftEnd.position.x;
		go.transform.position = pos;
		
		currentRightMost = currentRightMost + (rightEnd.position.x - leftEnd.position.x);
		
		platformList.Add(go);	
	}
	
	public Vector3 GetQtePlatformPos()
	{
		return qteFirstPlatformPos;
	}
	
	BoxCollider firstCollider;
	
	/// <summary>
	/// Appends one QTE loop piece at currentRightMost, then turns off the "road1" collider on the
	/// other QTE pieces under this object and resizes the new piece's "road1" collider.
	/// </summary>
	public void GenerateQtePlatform()
	{
		string path = "qteroad/" + strQteLoopTrunks[iCurrentGameScene - 1];
		
		GameObject go = null;
		var prefab = Resources.Load(path);					
		go = (GameObject)Instantiate(prefab);
		prefab = null;	
		go.transform.parent = transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = Vector3.one;	
		Transform leftEnd = go.transform.FindChild("leftend");
		Transform rightEnd = go.transform.FindChild("rightend");
		
		Vector3 pos =Vector3.zero;	
		pos.x = currentRightMost - leftEnd.position.x;
		go.transform.position = pos;
		
		currentRightMost = currentRightMost + (rightEnd.position.x - leftEnd.position.x);
		
		platformList.Add(go);
		
		iQteRoadCount++;
		
		if(iQteRoadCount == 0)
		{
			qteBoxcollider = go.transform.FindChild("road1").GetComponent<BoxCollider>();
			boxsize = qteBoxcollider.size;
			offset = qteBoxcollider.center;		
			qteFirstPlatformPos = pos;
			
		}
		else if(iQteRoadCount > 0)
		{		
			// Setting the parent above made the new piece the last child, so stopping at
			// childCount - 1 skips it and only older QTE pieces lose their collider.
			for(int i = 0;i <transform.childCount - 1;i++)
			{
				var go1 = transform.GetChild(i).gameObject;
				if(go1 != null && go1.name.Contains("qte"))
				{
					var qteBoxcollider1 = go1.transform.FindChild("road1").GetComponent<BoxCollider>();
									
					qteBoxcollider1.enabled = false;
				}				
			}
			var qteBoxcollider = go.transform.FindChild("road1").GetComponent<BoxCollider>();
			var road1 = go.transform.FindChild("road1");
			boxsize = qteBoxcollider.size;
			offset = qteBoxcollider.center;
			
			// The new collider is 30 wide; its center is then moved depending on how road1 is
			// rotated.
			boxsize.x = 30f;
			
			
			float roty = road1.transform.localEulerAngles.y;
			Debug.Log("roty " + roty);
			// When road1 is turned 180 degrees its local x axis points the other way, so the
			// center offset is negated. Example: a piece 40 wide between its ends gives 20 + 2 -
			// 15 = 7 when unrotated and -(20 - 15) = -5 when rotated.
			if(Mathf.Approximately(roty , -180))
			{
				Debug.Log("platform -180");
				offset.x = -((rightEnd.localPosition.x - leftEnd.localPosition.x)/2f - 15f);
				
			}
			else if(Mathf.Approximately(roty , 180))
			{
				Debug.Log("platform 180");
				offset.x = -((rightEnd.localPosition.x - leftEnd.localPosition.x)/2f - 15f);
			}
			else
			{
				Debug.Log("platform 0");
				offset.x = (rightEnd.localPosition.x - leftEnd.localPosition.x)/2f + 2f - 15f;
			}
			
			qteBoxcollider.size = boxsize;
			qteBoxcollider.center =offset;
		}		
	}
	
	BoxCollider qteBoxcollider;
	
	/// <summary>
	/// Appends the next shape-shift piece, or ends shape-shift mode once the count passes the end
	/// of the scene's array.
	/// </summary>
	void GenerateShapeShiftPlatform()
	{
		GetShapeShiftReplacePlatform();
		// With one-entry arrays, this is true on the first call after
		// GenerateFirstShapeShiftPlatform, which leaves the count at 1.
		if(iShapeShiftPlatformCount > strShapeShiftTrunks.Length - 1)
		{
			bInForceShapeShife = false;
			return ;
		}
		
		string path = "bianshenroads/" + strShapeShiftTrunks[iShapeShiftPlatformCount];
			
		GameObject go = null;
		var prefab = Resources.Load(path);					
		go = (GameObject)Instantiate(prefab);
		prefab = null;	
		Resources.UnloadUnusedAssets();
		go.transform.parent = transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = Vector3.one;	
		Transform leftEnd = go.transform.FindChild("leftend");
		Transform rightEnd = go.transform.FindChild("rightend");
		
		Vector3 pos =Vector3.zero;	
		pos.x = currentRightMost - leftEnd.position.x;
		go.transform.position = pos;
		
		currentRightMost = currentRightMost + (rightEnd.position.x - leftEnd.position.x);
		
		platformList.Add(go);
		
		iShapeShiftPlatformCount++;
	}
	
	/// <summary>
	/// Appends the next adventure piece from iCurrentTrunkOrder; when the order is used up nothing
	/// more is spawned and the road ends.
	/// </summary>
	void GenerateAdventurePlatform()
	{
		if(iCurrentTrunkIndex > iCurrentTrunkOrder.Length - 1)
		{
			return;
		}
		
		string path = "Guankaroads/" + strCurrentAdventureTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
		
		GameObject go = null;
		var prefab = Resources.Load(path);					
		go = (GameObject)Instantiate(prefab);
		prefab = null;	
		Resources.UnloadUnusedAssets();
		go.transform.parent = transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = Vector3.one;	
		Transform leftEnd = go.transform.FindChild("leftend");
		Transform rightEnd = go.transform.FindChild("rightend");

		Vector3 pos =Vector3.zero;	
		pos.x = currentRightMost - leftEnd.position.x;
		go.transform.position = pos;
		
		currentRightMost = currentRightMost + (rightEnd.position.x - leftEnd.position.x);
		
		platformList.Add(go);		
	}
	
	/// <summary>
	/// Number of times iCurrentSceneOrder has wrapped back to index 0.
	/// </summary>
	int sceneLoopCount = 0;
	
	/// <summary>
	/// Appends the next endless-mode piece, possibly entering QTE mode instead, and advances to the
	/// next scene with a fresh trunk order and background when the current order is used up.
	/// </summary>
	void GeneratePlatform()
	{
		int index = 0 ;
		// Every fourth trunk index (4, 8, ...) with the runner in Normal state and its local z
		// strictly between 0.75 and 1.3 enters QTE mode and returns without spawning; FixedUpdate
		// still increments iCurrentTrunkIndex, so the trunk at that index is not placed.
		if(	iCurrentTrunkIndex % 4 == 0
		   && iCurrentTrunkIndex > 0 
		   && runner != null && runner.GetComponent<Runner>().IsStated(RunnerState.Normal)
		   )
		{
			if(runner.transform.localPosition.z < 1.3f)
			{
				if(runner.transform.localPosition.z > 0.75f)
				{
					GameEventManager.TriggerEnterQteMode();
					
					bInQteMode = true;
	
					return;
				}
			}
			
		}
		
		// Scene advance. Example with a five-entry scene order: the index goes 4 to 5, wraps to 0,
		// sceneLoopCount becomes 1 and the index is pushed to 2, so after the first pass scenes at
		// positions 0 and 1 are skipped and the loop repeats positions 2, 3 and 4.
		if(iCurrentTrunkOrder != null && iCurrentTrunkIndex > (iCurrentTrunkOrder.Length -1))
		{
			iCurrentTrunkIndex = 0 ;
			iCurrentGameScendIndex ++;
			
			
			// Captured before the modulo, so it grows through the first pass and is the order's
			// length after every wrap; GenerateRandomTrunkOrder uses it as the difficulty.
			int sceneId = iCurrentGameScendIndex;
			
			iCurrentGameScendIndex = iCurrentGameScendIndex % (iCurrentSceneOrder.Length);
			
			if(iCurrentGameScendIndex == 0)
				sceneLoopCount ++ ;
			
			if(sceneLoopCount > 0 && iCurrentGameScendIndex < 2)
			{
				iCurrentGameScendIndex += 2;
			}
			iCurrentGameScene = iCurrentSceneOrder[iCurrentGameScendIndex];
			iCurrentTrunkOrder = GenerateRandomTrunkOrder(iCurrentGameScene,sceneId,false);
			// Cross-fades to the new scene's background, then publishes the scene id and switches
			// the music.
			StartCoroutine(ChangeBackground());			
	
			GameState.iCurrentGameScene = iCurrentGameScene;
			SoundManager.PlayGameBgSound(iCurrentGameScene);			
		}
		
		index = sceneLoopCount  %2;
		
		GameObject go = null ;
		string path = null;
		// An iCurrentGameScene outside 1 to 6 leaves path null.
		if(iCurrentGameScene == 1)
		{
			path = "newroad/" + strForestTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
		}
		else if(iCurrentGameScene == 2)
		{
			path = "newroad/" + strDesertTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
		}
		else if(iCurrentGameScene == 3)
		{
			path = "newroad/" + strDungeonTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
		}
		else if(iCurrentGameScene == 4)
		{
			path = "newroad/" + strPalaceTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
		}
		else if(iCurrentGameScene == 5)
		{
			path = "newroad/" + strPalaceoutTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
		}
		else if(iCurrentGameScene == 6)
		{
			path = "newroad/" + strIceworldTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
		}
		
		go = (GameObject)Instantiate(Resources.Load(path,typeof(GameObject)));
		go.transform.parent = transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = Vector3.one;	
		Transform leftEnd = go.transform.FindChild("leftend");
		Transform rightEnd = go.transform.FindChild("rightend");
		
		// A name with no "-" or with "-1" starts a trunk group, so spaceOffset is added before it;
		// "-2", "-3" parts abut the previous part. Example: "ForestTrunk11-1(Clone)" gets the gap,
		// "ForestTrunk11-2(Clone)" does not.
		if(go.name.Contains("-1") || !go.name.Contains("-"))
		{
			currentRightMost += spaceOffset;
		}
		Vector3 pos = Vector3.zero;
		pos.x = currentRightMost - leftEnd.position.x;
		go.transform.position = pos ;
		currentRightMost = currentRightMost + (rightEnd.position.x - leftEnd.position.x);		
		
		platformList.Add(go);
	}
	
	/// <summary>
	/// Returns the name array for adventure levels 1 to 26 and null for any other level.
	/// </summary>
	string[] GetCurrentLevelTrunk(int level)
	{
		if(level == 1)
		{
			return strAdventureLevel1Trunks;
		}
		if(level == 2)
		{
			return strAdventureLevel2Trunks;
		}
		if(level == 3)
		{
			return strAdventureLevel3Trunks;
		}
		if(level == 4)
		{
			return 	strAdventureLevel4Trunks;
		}
		if(level == 5)
		{
			return strAdventureLevel5Trunks;
		}
		if(level == 6)
		{
			return strAdventureLevel6Trunks;
		}	
		if(level == 7)
		{
			return strAdventureLevel7Trunks;
		}
		if(level == 8)
		{
			return strAdventureLevel8Trunks;
		}
		if(level == 9)
		{
			return strAdventureLevel9Trunks;
		}
		if(level == 10)
		{
			return strAdventureLevel10Trunks;
		}	
		if(level == 11)
		{
			return strAdventureLevel11Trunks;
		}
		if(level == 12)
		{
			return strAdventureLevel12Trunks;
		}
		if(level == 13 )
		{
			return strAdventureLevel13Trunks;
		}
		if(level == 14 )
		{
			return strAdventureLevel14Trunks;
		}
		if(level == 15 )
		{
			return strAdventureLevel15Trunks;
		}
		if(level == 16 )
		{
			return strAdventureLevel16Trunks;
		}
		if(level == 17 )
		{
			return strAdventureLevel17Trunks;
		}
		if(level == 18 )
		{
			return strAdventureLevel18Trunks;
		}
		if(level == 19 )
		{
			return strAdventureLevel19Trunks;
		}
		if(level == 20 )
		{
			return strAdventureLevel20Trunks;
		}
		if(level == 21 )
		{
			return strAdventureLevel21Trunks;
		}
		if(level == 22 )
		{
			return strAdventureLevel22Trunks;
		}
		if(level == 23 )
		{
			return strAdventureLevel23Trunks;
		}
		if(level == 24 )
		{
			return strAdventureLevel24Trunks;
		}
		if(level == 25 )
		{
			return strAdventureLevel25Trunks;
		}
		if(level == 26 )
		{
			return strAdventureLevel26Trunks;
		}
		return null;
	}
	
	/// <summary>
	/// Builds the "scene bg/" resource path for the current scene. Random.Range with int bounds 0
	/// and 1 returns 0, so each list yields its first name; palace has a single name.
	/// </summary>
	string GetRandomBgPath()
	{
		string sceneName = string.Empty;
		if(iCurrentGameScene == 1)
		{
			string[] strings = new string[]{"Forest Background","Forest Background1","Forest Background2","Forest Background3"};
			int i = UnityEngine.Random.Range(0,1);
			sceneName = strings[i];
		}
		else if(iCurrentGameScene == 2)
		{
			string[] strings = new string[]{"Desert Background","Desert Background1","Desert Background2"};
			int i = UnityEngine.Random.Range(0,1);
			sceneName = strings[i];
		}
		else if(iCurrentGameScene == 3)
		{
			string[] strings = new string[]{"Dungeon Background","Dungeon Background1","Dungeon Background2"};
			int i = UnityEngine.Random.Range(0,1);
			sceneName = strings[i];
		}
		else if(iCurrentGameScene == 4)
		{
			sceneName = "Palace Background";
		}
		else if(iCurrentGameScene == 5)
		{
			string[] strings = new string[]{"PalaceOut Background","PalaceOut Background1","PalaceOut Background2"};
			int i = UnityEngine.Random.Range(0,1);
			sceneName = strings[i];
		}
		else if(iCurrentGameScene == 6)
		{
			string[] strings = new string[]{"Snow Background","Snow Background1"};
			int i = UnityEngine.Random.Range(0,1);
			sceneName = strings[i];
		}
		return "scene bg/" + sceneName;
	}
	
	/// <summary>
	/// Must run before FixedUpdate can generate anything: sets up the runner, the scene, the trunk
	/// order and the first piece, and starts the background load. The runner must exist, since its
	/// position is read right after the lookup.
	/// </summary>
	public void OnGameStartState()
	{
		runner = GameObject.FindWithTag(TagManager.Runner);
		if(runner != null)
		{
			runnerClass = runner.GetComponent<Runner>();
		}
		
		runnerPosition = runner.transform.position;		
		
		/*
		 * 1  = forest
		 * 2  = desert
		 * 3 = dungeon
		 * 4 = palace
		 * 5 = palaceOut
		 * */
		if(GameState.isAdventureMode )
		{
			// The tutorial always runs in scene 1 with the fixed tutorial order; a normal
			// adventure level takes scene, order and names from AdventureLevelData.
			if(GameState.isTutorialMode)
			{
				iCurrentGameScene = 1;
				iCurrentTrunkOrder = AdventureLevelData.tutorialChunkOrder;
				strCurrentAdventureTrunkArray = strTutorialTrunks;
				bNeedLoopPlatform = true ;	
				
			}
			else
			{
				iCurrentGameScene = AdventureLevelData.iCurrentScene;
				iCurrentTrunkOrder = AdventureLevelData.iCurrentChunkOrder;
				strCurrentAdventureTrunkArray = GetCurrentLevelTrunk(AdventureLevelData.iCurrentLevel);
			}
		}
		else
		{
			// Endless mode: the scene order comes either from MathUitl.BuildRandomSequence(1,6) or
			// from GenerateSceneOrder, and the first scene always gets an easy trunk order.
			if(GameData.bXMEanble)
			{
				var sceneOrder = MathUitl.BuildRandomSequence(1,6);
				iCurrentSceneOrder = sceneOrder;
			}
			else
			{
				GenerateSceneOrder();
				
			}
			
			iCurrentGameScene = iCurrentSceneOrder[0];
			
			iCurrentTrunkOrder = GenerateRandomTrunkOrder(iCurrentGameScene,0,true);
		}

		GameObject go = null;
	
		StartCoroutine(LoadBg());
		
		if(GameState.isAdventureMode)
		{
			if(GameState.isTutorialMode)
			{
				string defaultPath = "Guankaroads/" + strTutorialTrunks[0];
				var prefab = Resources.Load(defaultPath);
				go = (GameObject)Instantiate(prefab);	
				prefab = null;
				
				// Kept so GenerateTutorialPlatform can widen this collider as the tutorial road
				// grows.
				firstCollider = go.transform.FindChild("lu2_10").GetComponent<BoxCollider>();
				
			}
			else
			{
				// Levels are numbered from 1, so level 1 loads "guanqia01-1".
				string defaultPath = "Guankaroads/" + strAdventureDefaultTrunks[AdventureLevelData.iCurrentLevel - 1];
				
				var prefab = Resources.Load(defaultPath);					
				go = (GameObject)Instantiate(prefab);
			}
		}
		else
		{
			//randomized
			string defaultPath = null;
			// Endless runs start with index 0 of the scene's name array.
			if(iCurrentGameScene == 1)
			{
				defaultPath = "newroad/" + strForestTrunkArray[0];
			}
			else if(iCurrentGameScene == 2)
			{
				defaultPath = "newroad/" + strDesertTrunkArray[0];
			}
			else if(iCurrentGameScene == 3)
			{
				defaultPath = "newroad/" + strDungeonTrunkArray[0];
			}
			else if(iCurrentGameScene == 4)
			{
				defaultPath = "newroad/" + strPalaceTrunkArray[0];	
			}
			else if(iCurrentGameScene == 5)
			{
				defaultPath = "newroad/" + strPalaceoutTrunkArray[0];
			}
			else if(iCurrentGameScene == 6)
			{
				defaultPath = "newroad/" + strIceworldTrunkArray[0];
			}
			go = (GameObject)Instantiate(Resources.Load(defaultPath,typeof(GameObject)));
		}
		
		go.transform.parent = transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = Vector3.one;	
		Transform leftEnd = go.transform.FindChild("leftend");
		Transform rightEnd = go.transform.FindChild("rightend");
		// The first piece sits at the origin, so its rightend world x is the first append point.
		currentRightMost = rightEnd.position.x;
		
		
		
		
		GameState.iCurrentGameScene = iCurrentGameScene;
		SoundManager.PlayGameBgSound(iCurrentGameScene);
		
		gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
		
		platformList.Add(go);
		
		// The desert buildings are only shown in scene 2; ChangeBackground repeats this check on
		// later scene changes.
		if(iCurrentGameScene == 2)
		{
			desertBuldings.gameObject.SetActive(true);
		}
		else
		{
			desertBuldings.gameObject.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Loads the first background as a child of the main camera and stores it in iCurrentBg, which
	/// ChangeBackground later fades out; the root object "/hudie" is shown only in scene 1.
	/// </summary>
	IEnumerator LoadBg()
	{
		string path = GetRandomBgPath();
		if(iCurrentGameScene != 1)
		{
			GameObject.Find("/hudie").SetActive(false);
		}
		else
		{
			GameObject.Find("/hudie").SetActive(true);
		}
		
		if(path != string.Empty)
		{
			Debug.Log(" LoadBg file path  " + Application.persistentDataPath + "/scenebg_0525_v1.1.assetbundle");
			
			var prefab = Resources.Load(path);
			GameObject go = (GameObject)Instantiate(prefab);
			go.transform.parent = Camera.main.transform;
			go.transform.localPosition = Vector3.zero;
			iCurrentBg = go;
			
			prefab = null;
			Resources.UnloadUnusedAssets();
			yield return null;
		}
		
	}
	//generate random scene
	void GenerateSceneOrder()
	{
		// First scene is chosen by p in fifths (0.3 gives 2); the second comes from
		// Random.Range(1,5), so 1 to 4, redrawn until it differs from the first; the third from
		// Random.Range(2,6), so 2 to 5, differing from both; ids from
		// MathUitl.BuildRandomSequence(2,5) not already used follow. Example: 2, then 4, then 3,
		// then the remaining ids.
		float p = UnityEngine.Random.value;
		int startSceneId = 1;
		
		if(p < 0.2f)
		{
			startSceneId = 1;
		}
		else if(p >= 0.2f && p < 0.4f)
		{
			startSceneId = 2;
		}
		else if(p >= 0.4f && p < 0.6f)
		{
			startSceneId = 3;
		}
		else if(p >= 0.6f && p < 0.8f)
		{
			startSceneId = 4;
		}
		else
		{
			startSceneId = 5;
		}
		
		int startSceneId2 = UnityEngine.Random.Range(1,5);
		// These redraw loops end because each range holds at least two more values than are
		// excluded.
		while(startSceneId2 == startSceneId)
		{
			startSceneId2 = UnityEngine.Random.Range(1,5);
		}
		
		int startSceneId3 = UnityEngine.Random.Range(2,6);
		while(startSceneId3 == startSceneId || startSceneId3 == startSceneId2)
		{
			startSceneId3 = UnityEngine.Random.Range(2,6);
		}
		
		int[] idorder = MathUitl.BuildRandomSequence(2,5);
		
		List<int> resultlist = new List<int>();
		
		for(int  i = 0; i < idorder.Length;i++)	
		{
			if(idorder[i] != startSceneId && idorder[i] != startSceneId3 && idorder[i] != startSceneId2)
			{
				resultlist.Add(idorder[i]);
			}
		}
		int[] idorder2 = resultlist.ToArray();
		
		int[] neworder = new int[3 + idorder2.Length];
		neworder[0] = startSceneId;
		neworder[1] = startSceneId2;
		neworder[2] = startSceneId3 ;
		for(int i = 3;i < neworder.Length;i++)
		{
			neworder[i] = idorder2[i - 3];
		}
		iCurrentSceneOrder = neworder;
	}
	
	
	/// <summary>
	/// Cross-fades from iCurrentBg to a new background for the current scene; iCurrentBg must
	/// already exist, from LoadBg or an earlier change.
	/// </summary>
	IEnumerator ChangeBackground()
	{
		
		string path = GetRandomBgPath();
		Debug.Log(" ChangeBackground file path  " + Application.persistentDataPath + "/scenebg_0525_v1.1.assetbundle");
		
		// Old renderers are captured before the new background exists so UpdateAlpha can fade the
		// two sets in opposite directions.
		oldBgs = iCurrentBg.GetComponentsInChildren<Renderer>();
		var prefab = Resources.Load(path);	
		iNextBg = (GameObject)Instantiate(prefab);
		prefab = null;
		Resources.UnloadUnusedAssets();

		iNextBg.transform.parent = Camera.main.transform;
		iNextBg.transform.localPosition = Vector3.zero;
		iNextBg.transform.localEulerAngles = Vector3.zero;
		
		newBgs = iNextBg.GetComponentsInChildren<Renderer>();		
		
		//water ctrl
		if(iCurrentGameScene == 3)
		{
			water.SetActive(true);
		}
		else
		{
			water.SetActive(false);
		}
		
		//desertbuildings
		if(iCurrentGameScene == 2)
		{
			desertBuldings.gameObject.SetActive(true);
		}
		else
		{
			desertBuldings.gameObject.SetActive(false);
		}
		
		// The new background starts fully transparent; reading render.material gives each renderer
		// its own material instance, so alpha changes do not touch the shared asset.
		foreach(var render in newBgs)
		{
			if(render.material.HasProperty("_Color"))
			{
				var color = render.material.GetColor("_Color");
				color.a = 0f;
				render.material.SetColor("_Color",color);
			}
		}
		
		TransformBackground();
		
		yield return null;
	}
	
	/// <summary>
	/// Drives UpdateAlpha from 1 to 0 over 2 seconds, linearly, and calls OnComplete on this object
	/// at the end.
	/// </summary>
	void TransformBackground()
	{
		iTween.ValueTo(gameObject,iTween.Hash(
			"time",2,
			"from",1,
			"to",0,
			"onupdatetarget",gameObject,
			"onupdate","UpdateAlpha",
			"easetype",iTween.EaseType.linear,
			"oncomplete","OnComplete"
			));
	}
	/// <summary>
	/// Filled by ChangeBackground and read by UpdateAlpha during the fade.
	/// </summary>
	Renderer[] oldBgs ;
	Renderer[] newBgs;
	/// <summary>
	/// Old alpha follows value and new alpha follows 1 - value, so at value 0.25 the old background
	/// is at 0.25 and the new at 0.75.
	/// </summary>
	void UpdateAlpha(float value)
	{
		foreach(var render in oldBgs)
		{
			if(render.material.HasProperty("_Color"))
			{
				var color = render.material.GetColor("_Color");
				color.a = value;
				render.material.SetColor("_Color",color);
			}
		}
		
		foreach(var render in newBgs)
		{
			if(render.material.HasProperty("_Color"))
			{
				var color = render.material.GetColor("_Color");
				color.a = (1 - value);
				render.material.SetColor("_Color",color);
			}
		}
	}
	
	/// <summary>
	/// Ends the fade: destroys the old background, enables the new one's ScrollPicture components
	/// and makes it the current background for the next change.
	/// </summary>
	void OnComplete()
	{
	
		Destroy(iCurrentBg);		
		ScrollPicture[] imagescroll = iNextBg.GetComponentsInChildren<ScrollPicture>();
		foreach(var image in imagescroll)
		{
			image.enabled = true;
			
		}		
		
		iCurrentBg = iNextBg;
		iCurrentBg.transform.localEulerAngles = Vector3.zero;
	}
	
	IEnumerator CongraArchieveEx()
	{
		yield return new WaitForSeconds(3f);
	}
	
	/// <summary>
	/// Coroutine run on death: schedules the enemy clear for 1.3 s later, pauses the camera, moves
	/// the runner to GetRebornPoint (which also moves the camera), restores HP to 70% of
	/// GameData.MaxLifeHP and shows a light effect while the runner is hidden.
	/// </summary>
	public IEnumerator RunnerReborn()
	{		
		Invoke("ClearEnemyAfterFreeReborn",1.3f);
		Camera.main.GetComponent<CameraTrack>().GamePause();
		Vector3 pos = GetRebornPoint();
		// GetRebornPoint returns the zero vector when platformList is empty; the runner is then
		// left where it is.
		if(pos != Vector3.zero)
		{
			runner.transform.position = pos;
			runner.collider.enabled = true;
		}
		int[] hparray = GameData.getCurrentHPArray();
		runner.GetComponent<Runner>().lifeHP = GameData.MaxLifeHP * 0.7f;
		
		runner.SetActive(false);
		
		var prefab = Resources.Load("Animations/plane_guangsu");
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = runner.transform;
		go.transform.localPosition = new Vector3(0.1f,0.1f,0f);
		go.GetComponent<RebornLight>().runner = runner.transform;
		
		prefab = null;
		
		// After 0.8 s the runner reappears with zero velocity and gravity, able to tap again, with
		// the Dead state removed and the run animation playing.
		yield return new WaitForSeconds(0.8f);
		
		runner.rigidbody.velocity = Vector3.zero;
		runner.GetComponent<ActionCtrl>().OnTriggerFlash();
		runner.SetActive(true);
		// OR then XOR with the same flag always leaves that flag cleared, so this freezes x and
		// clears any y freeze in whatever state y was.
		runner.rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
		runner.rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
		runner.rigidbody.constraints ^= RigidbodyConstraints.FreezePositionY;
		runner.GetComponent<ActionCtrl>().UseGravity(true);

		runner.GetComponent<ActionCtrl>().EnableHandleFailLevel(false);
		runner.GetComponent<ActionCtrl>().CanTap = true;

		runner.GetComponent<Runner>().SubState(RunnerState.Dead);
		runner.animation.Play("run");
		
		SoundManager.PlaySfxRebornDrop();
		
		// Half a second later the same OR/XOR pair clears the x freeze, so the runner is held in x
		// only for that interval.
		yield return new WaitForSeconds(0.5f);
		runner.rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
		runner.rigidbody.constraints ^= RigidbodyConstraints.FreezePositionX;
		
		Camera.main.GetComponent<CameraTrack>().GameResume();
	}
	
	void ClearEnemyAfterFreeReborn()
	{
		SoundManager.PlaySfxClearFullEnemy();
		GameEventManager.TriggerClearFullScreenEnemy();
	}
	
	/// <summary>
	/// Drops destroyed entries, finds the piece under the runner, walks forward to the first piece
	/// whose right end is a trunk-group boundary (spawning pieces if the list runs out), moves the
	/// camera there and returns a point just before that boundary.
	/// </summary>
	public Vector3 GetRebornPoint()
	{
		if(platformList != null && platformList.Count > 0)
		{
			float runnerPositionX = runnerPosition.x;
			int count = platformList.Count;
			GameObject go;
			Transform prerighttransform = null;
			
			GameObject[] gos= platformList.ToArray();
			// Unity's == treats destroyed objects as null, so this rebuild keeps only live pieces
			// in their original order.
			platformList.Clear();
			for(int i = 0;i< gos.Length;i++)
			{
				if(gos[i] != null)
				{
					platformList.Add(gos[i]);
				}
			}
			
			count = platformList.Count;
			int platformIndex = 0 ;
			for(int i = 0; i < count;i ++)
			{
				go = platformList[i];
				Transform lefttransform = go.transform.FindChild("leftend");
				Transform righttransform = go.transform.FindChild("rightend");
				
				// Matches when the runner is inside a piece or in the gap just before it; the last
				// match wins.
				if(lefttransform.position.x < runnerPositionX && righttransform.position.x > runnerPositionX 
				   || (prerighttransform != null && prerighttransform.position.x < runnerPositionX && lefttransform.position.x > runnerPositionX)
				   )
				{			
					platformIndex = i ;
				}
				
				prerighttransform = righttransform;
			}
			
			string currentTruckName ;
			
			// Tests each piece against its successor until IsRebornTrunk says the pair is a group
			// boundary. Example: runner on "ForestTrunk11-1", next "11-2" gives false; then "11-2"
			// against "ForestTrunk12-1" gives "11" vs "12", true, so 11-2's right end is used.
			do
			{
				if(platformIndex < platformList.Count - 1)
				{
					currentTruckName = platformList[platformIndex + 1].name;
				}
				else
				{
					// When the list runs out, a piece is generated so the current one has a
					// successor to compare with.
					GeneratePlatform();					
					iCurrentTrunkIndex ++;
					currentTruckName = platformList[platformList.Count - 1].name;
				}
			}while(!IsRebornTrunk(platformList[platformIndex++].name,currentTruckName));
			
			// platformIndex was post-incremented in the loop condition, so the accepted piece is
			// one back.
			go = platformList[platformIndex - 1];
			Transform checkpoint = go.transform.FindChild("rightend");
			
			// Stops running camera tweens so they do not move the camera off the position set
			// below.
			iTween.Stop(Camera.main.gameObject);
			Holoville.HOTween.HOTween.Complete();
			
			Camera.main.transform.position = new Vector3(checkpoint.position.x - 0.8f,0.9f,-2.5f);
			Camera.main.transform.localEulerAngles = new Vector3(0.1f,0,0);
			Camera.main.fieldOfView = 30f;
			
			// Depth of the world point (0,0,1) in viewport space, used to find the world y at 75%
			// of the screen height at that depth.
			float distance = Camera.main.WorldToViewportPoint(new Vector3(0,0,1f)).z;
			float newY = Camera.main.ViewportToWorldPoint(new Vector3(0,0.75f,distance)).y;
			
			return new Vector3(checkpoint.position.x - 0.8f,newY,1f);
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// True when trunkName has no "-", when nextTrunkName has no "-", or when the group numbers
	/// before the first "-" after "Trunk" differ. Example: "DesertTrunk08-1(Clone)" and
	/// "DesertTrunk08-2(Clone)" both give "08", so false; an empty nextTrunkName with a dashed
	/// trunkName also gives false.
	/// </summary>
	bool IsRebornTrunk(string trunkName,string nextTrunkName = "")
	{
		bool hasDash = trunkName.Contains("-");
		if(!hasDash)
		{
			return true;
		}
		
		string trunkTag="Trunk";
		int tagLength=trunkTag.Length;
		string preTrunk = trunkName.Substring(trunkName.IndexOf(trunkTag)+tagLength);

		if(nextTrunkName != string.Empty)
		{
			hasDash = nextTrunkName.Contains("-");
			if(!hasDash)
			{
				return true;
			}
			
			string nextTrunk = nextTrunkName.Substring(nextTrunkName.IndexOf(trunkTag)+tagLength);
			
			string pre = preTrunk.Substring(0,preTrunk.IndexOf("-"));
			string next = nextTrunk.Substring(0,nextTrunk.IndexOf("-"));
			
			if(pre != next)
			{
				return true;
			}
		}
		return false;
	}
}
