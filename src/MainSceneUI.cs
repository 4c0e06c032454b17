/*
 * Drives the main menu scene: Awake caches the NGUI panels under "UI Root", then Start either
 * builds the daily login award panel, whose claim button later runs InitMainSceneUI through
 * InitMainSceneEx, or calls InitMainSceneUI directly. The character, pet, rank, achievement and
 * setting panels sit in panelArray, indexed by the panel id constants, and SwitchPanels swaps them
 * with a rotation flip. Shop, gacha, pet upgrade, gallery, tip and pack panels are shown by
 * toggling scene objects or by instantiating prefabs from Resources. Balances live in GameData
 * (lolipops, gold eggs, energy); each purchase path changes them, refreshes the top labels and
 * reports to analytics, and real-money products go through the pay toolkit and return to
 * OnPaySuccess or OnPayFail keyed by numeric suffix codes. Fields such as unlockButton and
 * characterName are only assigned in InitMainSceneUI, so handlers that use them depend on it
 * having run first.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

using System.Collections.Generic;

public partial class MainSceneUI : MonoBehaviour {
	
	//UI ROOT
	GameObject uiRoot;
	
	//Shop UI
	GameObject shopPanel;
	/// <summary>
	/// The three shop content tables; UpdateTabButtons keeps exactly one of them active according
	/// to iCurrentTab.
	/// </summary>
	GameObject shop_lolipopPanel;
	GameObject shop_goldeggPanel;
	GameObject shop_energyPanel;
	
	/// <summary>
	/// Shop tab buttons; the one for the current tab is disabled and given its "_off" sprite so it
	/// cannot be pressed again.
	/// </summary>
	GameObject shop_lolipop_tab_button;
	GameObject shop_goldegg_tab_button;
	GameObject shop_energy_tab_button;
	
	//Main UI
	GameObject mainPanel;
	
	//Rank panel
	GameObject rankPanel;
	
	//Juese Panel
	GameObject juesePanel;
	
	//Pet Panel
	GameObject petPanel;
	
	//Achievements Panel
	GameObject achievementsPanel;
	
	//Setting Panel
	GameObject settingPanel;
	
	//Pet Gallery Panel
	GameObject petGalleryPanel;
	
	//SETTING SideBar
	GameObject settingSideBar;
	
	//MAIN SideBar
	GameObject mainSideBar;
	/// <summary>
	/// Main sidebar buttons; UpdateSidebar disables whichever one matches the shown panel and swaps
	/// sprites between the "_p" and "_n" variants.
	/// </summary>
	GameObject sidebar_juese;
	GameObject sidebar_pet;
	GameObject sidebar_achievement;
	GameObject sidebar_shop;
	GameObject sidebar_setting;
	
	//Setting Panel
	Transform settingContent;
	/// <summary>
	/// Setting panel content areas; UpdateSettingPanel activates only the one for
	/// iCurrentSettingTab.
	/// </summary>
	Transform helpContent;
	Transform aboutContent;
	
	/// <summary>
	/// Title sprite and toggle buttons inside the setting content; UpdateSettingPanel rewrites
	/// their sprites from the GameData and SoundManager flags.
	/// </summary>
	Transform settingPanelTitle;
	Transform soundEffectBtn;
	Transform soundBtn;
	Transform operationBtn;
	
	//setting sidebar
	Transform sideSettingBtn;
	/// <summary>
	/// Setting sidebar tab buttons, assigned in InitSettingAndSidePanel; UpdateSettingPanel reads
	/// them, so it must not run before that call.
	/// </summary>
	Transform sideHelpBtn;
	Transform sideAboutBtn;
	Transform sideBackBtn;
	Transform sideQuitBtn;
	
	//Gacha Result Panel
	GameObject gachaResultPanel;
	/// <summary>
	/// Parts of the gacha result prefab; the result panel itself is instantiated for each draw in
	/// UpdateGachaResultPanel.
	/// </summary>
	Transform gachaPetContent;
	Transform gachaLoliContent;
	GameObject gachaResultConfirmBtn;
	GameObject gachaResultPetUseBtn;
	GameObject gachaResultPetBeibaoBtn;
	
	/// <summary>
	/// Component on the current gacha result panel. Each result confirm handler destroys its
	/// GameObject and sets this back to null, so it is non-null only while a result is on screen.
	/// </summary>
	GachaResultPanel gachaResultDisplayPanel;
	
	//Gift Panel
	GameObject giftPanel;
	
	//Panel Array
	GameObject[] panelArray;
	
	//Character GameObject array
	public GameObject[] characterArray;
	
	/// <summary>
	/// Pet models assigned in the inspector. A model is shown when its name contains the imagename
	/// of the pet in use, and every other model is hidden. characterArray above is indexed directly
	/// by GameState.iCurrentCharacter.
	/// </summary>
	public GameObject[] petArray;
	
	//Panel Ids
	static int LOLIPOP_TAB = 1;
	static int ENERGY_TAB = 2;
	static int GOLDEGG_TAB = 3;
	
	/// <summary>
	/// Panel ids double as indexes into panelArray built in Start: 1 rank, 2 pet, 3 juese, 4
	/// achievements, 5 setting. Index 0 holds the main panel, which no id selects.
	/// </summary>
	static int RANK_PANEL = 1;
	static int PET_PANEL = 2;
	static int JUESE_PANEL = 3;
	static int ACHIEVE_PANEL = 4;
	static int SETTING_PANEL = 5;
	
	/// <summary>
	/// Popup kinds read through iPopupId by OnUpgradeConfirmButtonClick and
	/// OnUpgradeCancelButtonClick.
	/// </summary>
	static int POPUP_CHARACTER = 1;
	static int POPUP_DAOJU = 2;
	static int POPOP_NOTENOUGH = 3;
	
	/// <summary>
	/// Currency kinds used only by the GameData-table popups (UpdatePopupPanel, UpdateDaojuPopup,
	/// OnUpgradeConfirmButtonClick). Other paths store ConsumeType values in the same
	/// iCurrentConsumeType field.
	/// </summary>
	static int CONSUMETYPE_LOLIPOP = 1;
	static int CONSUMETYPE_EGG = 2;
	static int CONSUMETYPE_RMB = 3;
	
	/// <summary>
	/// Setting tab ids chosen by the setting sidebar buttons and read by UpdateSettingPanel.
	/// </summary>
	static int SETTING_TAB_SETTING = 1;
	static int SETTING_TAB_HELP = 2;
	static int SETTING_TAB_ABOUT = 3;
	
	/// <summary>
	/// Target panel of a switch and the panel last fully shown. A sidebar click is ignored when its
	/// id already equals iLastPanelId, and OnCurrentPanelComplete copies the current id into
	/// iLastPanelId once the flip ends.
	/// </summary>
	int iCurrentPanelId;
	int iLastPanelId;
	/// <summary>
	/// Panels swapped by SwitchPanels. Handlers that cover the screen with the shop, gacha or
	/// upgrade panel deactivate both of them.
	/// </summary>
	GameObject lastPanel;
	GameObject currentPanel;
	
	/// <summary>
	/// Shop tab to show; the tab handlers and plus buttons set it before calling UpdateTabButtons.
	/// </summary>
	int iCurrentTab = LOLIPOP_TAB;
	
	/// <summary>
	/// Currency widgets on the main panel. Each has a child label that every balance change
	/// rewrites from GameData; the shop copies below work the same way.
	/// </summary>
	GameObject mainPanelLolipop;
	GameObject mainPanelGoldegg;
	GameObject mainPanelEnergy;
	
	GameObject shopPanelLolipop;
	GameObject shopPanelGoldegg;
	GameObject shopPanelEnergy;
	
	//achievement panel
	GameObject achievementGrid;
	/// <summary>
	/// Grids for achievements and daily tasks, both rebuilt by UpdateAchievementPanel. Only one is
	/// active at a time, and OnAchievementSwitchBtnClick swaps them.
	/// </summary>
	GameObject dailyTaskGrid;
	GameObject achieveTaskButton;
	
	Transform rightTopArea;
	/// <summary>
	/// Pack and wuling buttons in the top-right area. Exactly one of the super and resource pack
	/// buttons is active, depending on whether the super pack is owned.
	/// </summary>
	Transform superLibaoBtn;
	Transform resLibaoBtn;
	Transform wulinBtn;
	
	//left top info
	Transform characterLockIcon;
	/// <summary>
	/// Character-state controls on the main panel, looked up in InitMainSceneUI. UpdateJuesePanel
	/// and the arrow handlers toggle them by lock state and level.
	/// </summary>
	Transform unlockButton;
	Transform upgradeButton;
	Transform upgradeMaxButton;
	Transform characterMaxButton;
	
	/// <summary>
	/// Play and adventure buttons; SetPlayAndEndlessBtnPos moves them 20 units up while the
	/// max-level button shows.
	/// </summary>
	Transform playButton;
	Transform endlessButton;
	Vector3 playBtnPos;
	Vector3 endlessBtnPos;
	
	// center top
	Transform characterName;
	/// <summary>
	/// Character stat widgets found in InitJuesePanel. Each Low/High label pair shows the current
	/// and next-level value, and each progress bar shows current over maximum.
	/// </summary>
	Transform levelLabel;
	
	Transform lolipopLowLabel;
	Transform lolipopHighLabel;
	Transform lolipopProgressBar;
	
	Transform lifeLowLabel;
	Transform lifeHighLabel;
	Transform lifeProgressBar;
	
	Transform scoreLowLabel;
	Transform scoreHighLabel;
	Transform scoreProgressBar;
	
	Transform specialSkillLabel;
	
	/// <summary>
	/// Local position of the name sprite as placed in the scene, captured once in InitJuesePanel.
	/// UpdateJuesePanel offsets from it on every call, so the shifts never accumulate.
	/// </summary>
	Vector3 originZZXLabelpos;
	
	//pet upgrade panel
	public GameObject petUpgradePanel;
	/// <summary>
	/// Widgets inside the current pet upgrade panel instance. UpdatePetUpgradePanel reassigns all
	/// of them each time, so they point into whichever panel it last built or refreshed.
	/// </summary>
	Transform petUpgradeName;
	Transform petUpgradeClass;
	Transform petUpgradeLowLevel;
	Transform petUpgradeHighLevel;
	Transform petUpgradeLevelProgressBar;
	
	Transform petUpgradeLowSkill;
	Transform petUpgradeHighSkill;
	Transform petUpgradeSkillProgressBar;
	
	Transform petUpgradeCost;
	
	Transform petUpgradeSkillDesp;
	
	Transform petUpgradeButton;
	Transform petUpgradeMaxButton;
	Transform petUpgradeCloseButton;
	Transform petUpgradeMaxStamp;
	Transform petUpgradeUseBtn;
	Transform petUpgradeChoujiangBtn;
	
	Transform petUpgradePanelBg;
	
	/// <summary>
	/// Shared upgrade/unlock popup that stays in the scene. Its Panelbg content is tweened between
	/// y = 0 (shown) and y = 950 (off screen).
	/// </summary>
	GameObject upgradePopup;
	GameObject upgradePopupContent;
	
	/// <summary>
	/// Tip popup created by each ShowTipPopup call; these fields always refer to the most recent
	/// one.
	/// </summary>
	GameObject tipPopup;
	GameObject tipPopupContent;
	GameObject tipPopupConfirmBtn;
	
	/// <summary>
	/// Which popup kind the upgrade popup buttons act on, compared with the POPUP_ constants.
	/// </summary>
	int iPopupId;	
	/// <summary>
	/// Item index into GameData.iCurrentBianshenLevels for the POPUP_DAOJU path.
	/// </summary>
	int iCurrentDaojuId;	
	
	/// <summary>
	/// Price charged when an upgrade popup is confirmed. Each popup builder and
	/// UpdatePetUpgradePanel write it together with iCurrentConsumeType.
	/// </summary>
	int iCurrentConsume;
	
	//gacha panel
	GameObject gachaPanel;
	GameObject gachaMachineBall;
	GameObject gachaMachineToggel;
	GameObject gachaLolipopBtn;
	GameObject gachaEggBtn;
	GameObject gachaBackBtn;
	GameObject gachaGalleryBtn;
	GameObject gachaPetLibaoBtn;
	
	//main scene ui
	string[] jueseName = { "juese_zhuzhuxia", "juese_feifei", "juese_bobi", "juese_xdd", "juese_crq"};
	
	//DailyAward Pop
	GameObject dailyAwardPanel;
	
	Transform dailyAwardBtn;
	
	/// <summary>
	/// One entry per day of the seven-day login cycle, filled from the children Item1..Item7 in
	/// InitDailyItems; index i is day i.
	/// </summary>
	GameObject[] dailyAwardItems = new GameObject[7];
	
	/// <summary>
	/// Day index from GameData.GetDay. Day 0 clears all seven collected flags, any value of 0 or
	/// more shows the award panel, and a negative value skips it.
	/// </summary>
	int currentday = 0;
	
	/// <summary>
	/// Set from outside this class. When true, InitMainSceneUI opens the shop on the lolipop tab
	/// once and clears the flag.
	/// </summary>
	public static bool bShopFromJiesuan = false;
	
	/// <summary>
	/// Chooses between unlocking and upgrading in OnCharacterUpgradeConfirmClick; set to true when
	/// the unlock popup opens.
	/// </summary>
	bool bPopupIsUnLock = false;
	
	/// <summary>
	/// Looping timer that replays the character dialogue every 8 s. InitDialogue creates it once,
	/// and OnDestroy stops it.
	/// </summary>
	Timer playDialogureTimer;
	
	// escap handle flag
	private bool bQuitShow = false;
	/// <summary>
	/// Audio id of the last dialogue clip, kept so PlayDialogue can stop it before starting
	/// another.
	/// </summary>
	private string dialogueAudioId;
	
	/// <summary>
	/// Real time of the last handled Escape press; Update ignores further presses for one second
	/// after it.
	/// </summary>
	float escapetime = 0;
	
	/// <summary>
	/// Currency of the pending charge. It holds either a ConsumeType value or a CONSUMETYPE_ value,
	/// depending on which popup builder wrote it.
	/// </summary>
	private int iCurrentConsumeType = CONSUMETYPE_LOLIPOP;
	private int iCurrentSettingTab = SETTING_TAB_SETTING;
	/// <summary>
	/// Type and amount of the last gacha result, copied from the Gacha_Return in
	/// UpdateGachaResultPanel. OnGachaLolipopResutConfirmBtnClick credits eggs for type 1 and
	/// lolipops for type 2.
	/// </summary>
	int iGachaType;
	int iGachaValue;
	
	//player consume
	private int iCurrentUpgradePetId;
	
	//wuling panel
	private GameObject wulingPanel;
	
	/// <summary>
	/// True from a paid draw until Corotine_UpdateGachaPanel finishes. Both draw buttons return
	/// early while it is set, so only one draw runs at a time.
	/// </summary>
	private bool bInGachaProcess = false;
	/// <summary>
	/// Draws since the gacha panel opened. After a result is confirmed, the pet pack offer shows
	/// when this is a multiple of 3, for example after the 3rd and 6th draw.
	/// </summary>
	private int iGachaClickCount = 0;
	
	public static int iBlurState = 0; // 0 none 1 blur 2 unblur
	
	/// <summary>
	/// Sprite names for the two endless button states and the name of its particle child, used by
	/// Update.
	/// </summary>
	string endlessBtn_enable_name = "wujing_btn_enable";
	string endlessBtn_disable_name = "wujing_btn_disable";
	string endlessBtn_particle_name = "Adventure Button-XP";
	
	/// <summary>
	/// Set when an arrow button opens a pack for locked character 4; DismissLibaoPanel reads and
	/// clears it in its super-pack branch.
	/// </summary>
	private bool bShowSuperFromCrq = false;
	
	/// <summary>
	/// Blocks repeated clicks on the daily award button until InitMainSceneEx has built the menu.
	/// </summary>
	private bool bDailyAwardBtnClicked = false;
	
	private float oldTimeScale;
	private float oldFixedDeltaTime;
	
	/// <summary>
	/// Character index whose wuling item is being bought; the 123 branch of OnPaySuccess unlocks
	/// it.
	/// </summary>
	private int iWulingIdx;
	
	/// <summary>
	/// Id of the pack panel currently shown, or -1. DismissLibaoPanel picks its follow-up from it
	/// and then resets it.
	/// </summary>
	private int iShowLibaoId = -1;
	
	/// <summary>
	/// True while the achievement grid, not the daily grid, is shown; OnAchievementSwitchBtnClick
	/// flips it.
	/// </summary>
	private bool bShowAchievement = true;
	
	/// <summary>
	/// Caches the static panel hierarchy by name. FindChild returns null for a missing child, so a
	/// renamed object fails here with a NullReferenceException on .gameObject. Awake runs before
	/// Start, so Start and everything it calls can rely on these fields.
	/// </summary>
	void Awake()
	{
		//Get UIROOT GameObject
		uiRoot = GameObject.Find("UI Root");
		
		//Get Shop UI
		shopPanel = uiRoot.transform.FindChild("Shopping Panel").gameObject;
		shop_lolipopPanel = shopPanel.transform.FindChild("Lolipop Table").gameObject;
		shop_goldeggPanel = shopPanel.transform.FindChild("Goldegg Table").gameObject;
		shop_energyPanel = shopPanel.transform.FindChild("Energy Table").gameObject;
				
		
		shop_lolipop_tab_button = shopPanel.transform.FindChild("Lolipop Tab Button").gameObject;
		shop_goldegg_tab_button = shopPanel.transform.FindChild("GoldEgg Tab Button").gameObject;
		shop_energy_tab_button = shopPanel.transform.FindChild("Energy Tab Button").gameObject;		
		
		//Get Main UI Panel
		mainPanel = uiRoot.transform.FindChild("Main Panel").gameObject;
		
		//Get Rank Panel
		rankPanel = uiRoot.transform.FindChild("Rank Panel").gameObject;
		
		//Get Juese Panel
		juesePanel = uiRoot.transform.FindChild("Juese Panel").gameObject;
		
		//Get Pet Panel
		petPanel = uiRoot.transform.FindChild("Pet Panel").gameObject;
		
		//Get Achievement Panel
		achievementsPanel = uiRoot.transform.FindChild("Achievements Panel").gameObject;
		
		//Get Setting Panel
		settingPanel = uiRoot.transform.FindChild("Setting Panel").gameObject;
		
		//Get SETTING SideBar
		settingSideBar = uiRoot.transform.FindChild("Setting SideBar").gameObject;
		
		//Get sidebar
		mainSideBar = mainPanel.transform.FindChild("Side Bar").gameObject;
		sidebar_juese = mainSideBar.transform.FindChild("Juese Button").gameObject;
		sidebar_pet = mainSideBar.transform.FindChild("Bianshen Button").gameObject;
		sidebar_achievement = mainSideBar.transform.FindChild("Achievement Button").gameObject;
		sidebar_shop = mainSideBar.transform.FindChild("Shop Button").gameObject;
		sidebar_setting = mainSideBar.transform.FindChild("Setting Button").gameObject;
		
		//Main Scene
		
		rightTopArea = mainPanel.transform.FindChild("Right Top Area");
		// Paths containing a slash search nested children; the pack buttons sit under Libao
		// Container.
		superLibaoBtn = rightTopArea.transform.FindChild("Libao Container/haohualibao");
		resLibaoBtn = rightTopArea.transform.FindChild("Libao Container/buji");
		wulinBtn = rightTopArea.transform.FindChild("Wuling Button");
		
		playButton = mainPanel.transform.FindChild("Play Button");
		endlessButton = mainPanel.transform.FindChild("Adventure Button");
		
		mainPanelLolipop = mainPanel.transform.FindChild("Lolipop").gameObject;
		mainPanelGoldegg = mainPanel.transform.FindChild("Goldegg").gameObject;
		mainPanelEnergy = mainPanel.transform.FindChild("Energy").gameObject;		
		
		shopPanelLolipop = shopPanel.transform.FindChild("Lolipop").gameObject;
		shopPanelGoldegg = shopPanel.transform.FindChild("Goldegg").gameObject;
		shopPanelEnergy = shopPanel.transform.FindChild("Engergy").gameObject;
		
		//popup
		upgradePopup = uiRoot.transform.FindChild("Upgrade Popup Panel").gameObject;
		upgradePopupContent = upgradePopup.transform.FindChild("Panelbg").gameObject;
		
		// Sets a build flag on GameState from the app channel name. InitMainSceneUI skips the
		// automatic gift panel when the flag is true.
		if(LogClientConnect.app_channel.Equals("Xiaomi"))
		{
			GameState.isXiaomiBuild = true;
		}
		else
		{
			GameState.isXiaomiBuild = false;
		}
	}
	
	// Use this for initialization
	void Start () {
		// Start resets time settings, registers the panels, hides every model, chooses between the
		// daily award panel and direct initialisation, subscribes to network and energy events,
		// and fills the rank list.
		Debug.Log ("MainSceneUI start");
		
		AndroidPlugin.SetScreenRotation();		
		// Restores normal game speed and a 0.02 s physics step (50 steps per second). Both are
		// global settings shared across scenes.
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
		
		// Array positions must match the panel id constants, because SwitchPanels reads
		// panelArray[iCurrentPanelId] and panelArray[iLastPanelId] directly.
		panelArray = new GameObject[6];
		panelArray[0] = mainPanel;
		panelArray[1] = rankPanel;
		panelArray[2] = petPanel;
		panelArray[3] = juesePanel;
		panelArray[4] = achievementsPanel;
		panelArray[5] = settingPanel;
	
		// All character and pet models start hidden; InitMainSceneUI activates only the current
		// character and the pet in use.
		for(int i = 0 ; i < characterArray.Length ; i++)
		{
			characterArray[i].SetActive(false);
		}
		
		for(int i = 0 ; i < petArray.Length ; i++)
		{
			petArray[i].SetActive(false);
		}
		
		
		currentday = GameData.GetDay();
		
		// On day 0 the collected flags of all seven days are cleared, so a new cycle starts empty.
		if(currentday == 0)
		{
			for(int i=0;i<7;i++)
				GameData.ResetDailyAwardCollected(i);
		}
		
	
		//daily award check
		if(currentday >= 0)
		{
			// With a valid day, the daily tasks are reset and the award panel is built and slid
			// in. The menu is initialised later, when the claim button starts InitMainSceneEx.
			DailyTaskConfig.ResetDailyTasks();
			UpdateDailyPanel(currentday);
			StartCoroutine(ShowDailyAwardPanel());
			SoundManager.PlayMainSceneMusic();
		}
		else
		{
			// A negative day skips the award panel: saved daily tasks are loaded and the menu is
			// initialised at once.
			DailyTaskConfig.LoadDailyTasks();
			InitMainSceneUI();
			SoundManager.PlayMainSceneMusic();
		}
		
		// OnDestroy removes these handlers again. Keeping the pairs matched stops the events from
		// calling into this component after it is destroyed.
		GameEventManager.NetworkResult += NetworkResult;
		GameEventManager.NetworkGachaResult += NetworkGachaResult;
		GameEventManager.UpdateEnergy += UpdateEnergy;
		
		if (GameData.IsFirstLogin())
		{
		}
		
		// LoadRankInfo is asked for default data only when no updated rank data exists; either way
		// the list is rebuilt from what it returns.
		if (GameData.IsRankInfoUpdated())
		{
			Debug.Log("update rank no default");
			List<Rank_info> rank = GameData.LoadRankInfo(false);
			UpdateRankPanelData(rank);
		}
		else
		{
			Debug.Log("update rank default");
			List<Rank_info> rank = GameData.LoadRankInfo(true);
			UpdateRankPanelData(rank);
		}
					
		// Seeds the Escape debounce, so a press in the first second of the scene is ignored.
		escapetime = Time.realtimeSinceStartup;
		
	}
	
	/// <summary>
	/// Looks up the character stat widgets. InitMainSceneUI calls this before UpdateJuesePanel,
	/// which uses all of them.
	/// </summary>
	void InitJuesePanel()
	{
		characterName = juesePanel.transform.FindChild("Juese Name");
		levelLabel = juesePanel.transform.FindChild("Level Label");
		
		lifeLowLabel = juesePanel.transform.FindChild("Heart Low Text");
		lifeHighLabel = juesePanel.transform.FindChild("Heart High Text");
		lifeProgressBar = juesePanel.transform.FindChild("Life Progress Bar");
		
		lolipopLowLabel = juesePanel.transform.FindChild("Lolipop Low Text");
		lolipopHighLabel = juesePanel.transform.FindChild("Lolipop High Text");
		lolipopProgressBar = juesePanel.transform.FindChild("Lolipop Progress Bar");
		
		scoreLowLabel = juesePanel.transform.FindChild("Score Low Text");
		scoreHighLabel = juesePanel.transform.FindChild("Score High Text");
		scoreProgressBar = juesePanel.transform.FindChild("Score Progress Bar");
		
		specialSkillLabel = juesePanel.transform.FindChild("Special Buf Label");
		
		
		// Stored as the anchor for the name-centering offset in UpdateJuesePanel.
		originZZXLabelpos = characterName.localPosition;
	}
	
	/// <summary>
	/// Looks up the setting content and sidebar buttons and selects the settings tab;
	/// UpdateSettingPanel relies on these fields.
	/// </summary>
	void InitSettingAndSidePanel()
	{
		//setting panel
		settingContent = settingPanel.transform.FindChild("Setting Content");
		aboutContent = settingPanel.transform.FindChild("About Content");
		helpContent = settingPanel.transform.FindChild("Help Content");
		
		settingPanelTitle = settingPanel.transform.FindChild("title");
		soundBtn = settingPanel.transform.FindChild("Setting Content/Sound Button");
		soundEffectBtn = settingPanel.transform.FindChild("Setting Content/Sound Effect Button");
		operationBtn = settingPanel.transform.FindChild("Setting Content/Operation Button");
		
		//setting sidebar
		sideSettingBtn = settingSideBar.transform.FindChild("Setting Button");
		
		sideHelpBtn = settingSideBar.transform.FindChild("Help Button");
		sideAboutBtn = settingSideBar.transform.FindChild("About Button");
		sideBackBtn = settingSideBar.transform.FindChild("Back Button");
		sideQuitBtn = settingSideBar.transform.FindChild("Quit Button");
		
		iCurrentSettingTab = SETTING_TAB_SETTING;
	}
	
	/// <summary>
	/// Refreshes the setting sidebar and content for iCurrentSettingTab. The active tab's button is
	/// disabled with its "_p" sprite, the others are enabled with "_n", and only the matching
	/// content is shown. A tab value other than the three constants changes nothing.
	/// </summary>
	void UpdateSettingPanel()
	{
		if(iCurrentSettingTab == SETTING_TAB_SETTING)
		{
			sideSettingBtn.GetComponent<UIButton>().enabled = false;
			sideSettingBtn.GetComponent<UISprite>().spriteName = "setting_side_setting_p";
			sideHelpBtn.GetComponent<UIButton>().enabled = true;
			sideHelpBtn.GetComponent<UISprite>().spriteName = "setting_side_help_n";
			sideAboutBtn.GetComponent<UIButton>().enabled = true;
			sideAboutBtn.GetComponent<UISprite>().spriteName = "setting_side_about_n";
			sideBackBtn.GetComponent<UIButton>().enabled = true;
			sideBackBtn.GetComponent<UISprite>().spriteName = "setting_side_back_n";
		}
		else if(iCurrentSettingTab == SETTING_TAB_HELP)
		{
			sideSettingBtn.GetComponent<UIButton>().enabled = true;
			sideSettingBtn.GetComponent<UISprite>().spriteName = "setting_side_setting_n";
			sideHelpBtn.GetComponent<UIButton>().enabled = false;
			sideHelpBtn.GetComponent<UISprite>().spriteName = "setting_side_help_p";
			sideAboutBtn.GetComponent<UIButton>().enabled = true;
			sideAboutBtn.GetComponent<UISprite>().spriteName = "setting_side_about_n";
			sideBackBtn.GetComponent<UIButton>().enabled = true;
			sideBackBtn.GetComponent<UISprite>().spriteName = "setting_side_back_n";
		}
		else if(iCurrentSettingTab == SETTING_TAB_ABOUT)
		{
			sideSettingBtn.GetComponent<UIButton>().enabled = true;
			sideSettingBtn.GetComponent<UISprite>().spriteName = "setting_side_setting_n";
			sideHelpBtn.GetComponent<UIButton>().enabled = true;
			sideHelpBtn.GetComponent<UISprite>().spriteName = "setting_side_help_n";
			sideAboutBtn.GetComponent<UIButton>().enabled = false;
			sideAboutBtn.GetComponent<UISprite>().spriteName = "setting_side_about_p";
			sideBackBtn.GetComponent<UIButton>().enabled = true;
			sideBackBtn.GetComponent<UISprite>().spriteName = "setting_side_back_n";
		}
		
		// Invalidate(true) marks each sprite for rebuilding so the new sprite names take effect.
		sideSettingBtn.GetComponent<UISprite>().Invalidate(true);
		sideHelpBtn.GetComponent<UISprite>().Invalidate(true);
		sideAboutBtn.GetComponent<UISprite>().Invalidate(true);
		sideBackBtn.GetComponent<UISprite>().Invalidate(true);
		
		if(iCurrentSettingTab == SETTING_TAB_SETTING)
		{
			settingContent.gameObject.SetActive(true);
			helpContent.gameObject.SetActive(false);
			aboutContent.gameObject.SetActive(false);
			
			settingPanelTitle.GetComponent<UISprite>().spriteName = "setting_title_setting";
			
			// Button sprites mirror the saved flags. normalSprite is set as well, so the UIButton
			// does not bring back the old image after hover or press.
			if(GameData.bLeftAttackOp){
					operationBtn.GetComponent<UIButton>().normalSprite = "setting_operation2";
					operationBtn.GetComponent<UISprite>().spriteName = "setting_operation2";
			}else{
					operationBtn.GetComponent<UIButton>().normalSprite = "setting_operation";
					operationBtn.GetComponent<UISprite>().spriteName = "setting_operation";
			}
			
			
			if(SoundManager.bEnableMusic){
				soundBtn.GetComponent<UIButton>().normalSprite = "setting_sound_on";
				soundBtn.GetComponent<UISprite>().spriteName = "setting_sound_on";
			}
			else{
				soundBtn.GetComponent<UIButton>().normalSprite = "setting_sound";
				soundBtn.GetComponent<UISprite>().spriteName = "setting_sound";
			}
			
			if(SoundManager.bEnableSfx)
			{
				soundEffectBtn.GetComponent<UIButton>().normalSprite = "setting_soundeffect";
				soundEffectBtn.GetComponent<UISprite>().spriteName = "setting_soundeffect";
			}
			else
			{
				soundEffectBtn.GetComponent<UIButton>().normalSprite = "setting_soundeffect_off";
				soundEffectBtn.GetComponent<UISprite>().spriteName = "setting_soundeffect_off"; 
			}
		}
		else if(iCurrentSettingTab == SETTING_TAB_HELP)
		{
			settingContent.gameObject.SetActive(false);
			helpContent.gameObject.SetActive(true);
			aboutContent.gameObject.SetActive(false);
			
			settingPanelTitle.GetComponent<UISprite>().spriteName = "setting_title_help";
		}
		else if(iCurrentSettingTab == SETTING_TAB_ABOUT)
		{
			settingContent.gameObject.SetActive(false);
			helpContent.gameObject.SetActive(false);
			aboutContent.gameObject.SetActive(true);
			
			settingPanelTitle.GetComponent<UISprite>().spriteName = "setting_title_about";
		}
	}
	
	//UI Event Handle
	void Update()
	{
		// Escape is handled at most once per second of real time, which keeps counting even when
		// timeScale is 0. When test_pay is off, the exit depends on the pay toolkit's ChannelID:
		// one channel shows the billing exit UI and the other named channels may call exitGame on
		// the Android activity. Every remaining case quits the application.
		if(Input.GetKey(KeyCode.Escape) && (Time.realtimeSinceStartup - escapetime) > 1.0f){
			escapetime = Time.realtimeSinceStartup;			
			Debug.Log("Escape called ");	
			SoundManager.PlaySfxClickButton();
			if(AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BasePay && !AnyPaySDK.PayToolkit.GetInstance().test_pay){
				CmBillingAndroid.Instance.ExitWithUI();
				
			}else if(AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BaiduPay && !AnyPaySDK.PayToolkit.GetInstance().test_pay){
				if(Application.platform == RuntimePlatform.Android){
					
					// Calls the Java method exitGame on the current UnityPlayer activity; the
					// using blocks release the JNI references.
					using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							jo.Call("exitGame");
						}
					}	
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
					
				}
				
			}else if(AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BaseThree && !AnyPaySDK.PayToolkit.GetInstance().test_pay){
				// For this channel, only platform builds exit through the activity; other builds
				// quit directly.
				if(GameState.isPlatformBuild){
					if(Application.platform == RuntimePlatform.Android){				
						using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
							using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
								jo.Call("exitGame");
							}
						}
					}else if(Application.platform == RuntimePlatform.IPhonePlayer){
						
					}
				}else{
					Application.Quit();
				}
			}else{
				Application.Quit();
			}
		}
		
		// Re-evaluated every frame from the furthest cleared level: below 4 the endless button
		// gets its disabled sprite and no particle effect. The UIButton stays enabled in both
		// states, so clicks still reach OnEndlessBtnClick, which shows the lock tip itself.
		if(GameData.iCurrentMaxGuanka < 4)
		{
			endlessButton.GetComponent<UIButton>().enabled = true;
			endlessButton.GetComponent<UISprite>().spriteName = endlessBtn_disable_name;
			endlessButton.FindChild(endlessBtn_particle_name).gameObject.SetActive(false);
		}
		else
		{
			endlessButton.GetComponent<UIButton>().enabled = true;
			endlessButton.GetComponent<UISprite>().spriteName = endlessBtn_enable_name;
			endlessButton.FindChild(endlessBtn_particle_name).gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Stops the dialogue timer, unhooks the three event handlers and destroys the whole UI root.
	/// It then unloads unused assets and forces a garbage collection, so the menu's resources can
	/// be freed before the next scene.
	/// </summary>
	void OnDestroy()
	{
		if(playDialogureTimer != null)
		{
			playDialogureTimer.Stop();
		}
		
		GameEventManager.NetworkResult -= NetworkResult;
		GameEventManager.NetworkGachaResult -= NetworkGachaResult;
		GameEventManager.UpdateEnergy -= UpdateEnergy;
		
		Destroy(uiRoot);
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	//Shop
	public void BuyEnergy(UILabel energyNum, UILabel eggNum)
	{
		// Buys energy with gold eggs, using the numbers shown on the clicked shop row;
		// Convert.ToInt32 throws FormatException if a label is not a number. With enough eggs it
		// moves both amounts and refreshes both label sets; otherwise it offers the resource pack.
		SoundManager.PlaySfxClickButton();	
		
		int iCurBuyEnergyNum = System.Convert.ToInt32(energyNum.text);
		int iCurCostEggNum = System.Convert.ToInt32(eggNum.text);
		
		// Example: with 100 eggs and a row of 10 energy for 30 eggs, energy rises by 10 and eggs
		// fall to 70. With 20 eggs nothing is spent and the pack appears.
		if(GameData.GoldEggNum >= iCurCostEggNum){
			GameData.EnergyNum += iCurBuyEnergyNum;			
			GameData.GoldEggNum -= iCurCostEggNum;
			
			shopPanelEnergy.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();							
			shopPanelGoldegg.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
			
	
			mainPanelEnergy.transform.FindChild("Energy Number").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
			mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
			
			TDGAUtils.GetInstance().OnPurchase("energy",iCurBuyEnergyNum,iCurCostEggNum);
			LogClientConnect.GetInstance().LogBuy(7, iCurBuyEnergyNum);
		}else{
			
			//show resource libao
			StartCoroutine(ShowResLibao(0.1f));
		}
	}
	
	/// <summary>
	/// Starts a real-money egg purchase chosen by the clicked row's count text. Only 68, 158, 268
	/// and 468 map to products; any other text does nothing. The balance is not changed here:
	/// OnPaySuccess adds the eggs for suffixes 101 to 104.
	/// </summary>
	public void BuyEgg(UILabel count)
	{
		SoundManager.PlaySfxClickButton();		
		
		shopPanelGoldegg.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
	
		print("BuyEgg");
		// Callback string prefix; OnPaySuccess matches on the numeric suffix appended below.
		string success = "GameGUI|OnPaySuccess|";
		
		if(count.text.Equals("68")){
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs01, success + "101", string.Empty);
		}else if(count.text.Equals("158")){
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs02, success + "102", string.Empty);
		}else if(count.text.Equals("268")){
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs03, success + "103", string.Empty);
		}else if(count.text.Equals("468")){
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs04, success + "104", string.Empty);
		}
	}
	
	/// <summary>
	/// Starts a real-money pack purchase. Each LibaoAttribute index maps to a product and a suffix
	/// from 115 to 122, which is passed in both the success and the fail callback string. An index
	/// with no branch makes no payment call.
	/// </summary>
	public void BuyLibao(int index)
	{
		SoundManager.PlaySfxClickButton();
		
		Debug.Log("Buy libao " + index);		
		
		string success = "GameGUI|OnPaySuccess|";
		string fail = "GameGUI|OnPayFail|";
		
		if(index == LibaoAttribute.LIBAO_SUPER){
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.SuperUnlockBags, success + "115", fail + "115");
		}else if(index == LibaoAttribute.LIBAO_RES){
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ResourceBags, success + "116", fail + "116");
		}else if(index == LibaoAttribute.LIBAO_XINSHOU){
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.XinShouBags, success + "117", fail + "117");
		}else if(index == LibaoAttribute.LIBAO_SHOUCHONG){
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ShouChongBags, success + "118", fail + "118");
		}else if(index == LibaoAttribute.LIBAO_PETS){
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PetsBags, success + "119", fail + "119");
		}else if(index == LibaoAttribute.LIBAO_POWERUPS){
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PowerBags, success + "120", fail + "120");
		}else if(index == LibaoAttribute.LIBAO_DAIMENG){
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.DaimengBags, success + "121", fail + "121");
		}else if(index == LibaoAttribute.LIBAO_ZHUANGB){
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ZhuangbBags, success + "122", fail + "122");
		}
	}
	
	/// <summary>
	/// Called after a failed payment. Every id except one containing 117 queues the wuling guide,
	/// which appears only the first time.
	/// </summary>
	void OnPayFail(string id)
	{
		if(!id.Contains("117")){
			StartCoroutine(ShowWulingGuide());
		}
	}
	
	/// <summary>
	/// Applies a completed real-money purchase. The id is tested with Contains in a fixed order and
	/// the first matching suffix wins; each branch grants its goods and saves the matching config.
	/// Afterwards all six currency labels are refreshed, whatever was bought.
	/// </summary>
	void OnPaySuccess(string id){
		if(!id.Contains("117")){
			StartCoroutine(ShowWulingGuide());
		}
		
		Debug.Log("OnPaySuccess " + id);	
		
		if(id.Contains("101")){			
			// Egg packs 101 to 104 add 68, 158, 268 and 468 eggs, the same counts BuyEgg reads
			// from the shop rows, and report the payment to analytics.
			GameData.GoldEggNum += 68;
			Umeng.GA.Pay(5, Umeng.GA.PaySource.Keepme, 68);
		}else if(id.Contains("102")){			
			GameData.GoldEggNum += 158;
			Umeng.GA.Pay(10, Umeng.GA.PaySource.Keepme, 158);
		}else if(id.Contains("103")){			
			GameData.GoldEggNum += 268;
			Umeng.GA.Pay(18, Umeng.GA.PaySource.Keepme, 268);
		}else if(id.Contains("104")){			
			GameData.GoldEggNum += 468;
			Umeng.GA.Pay(28, Umeng.GA.PaySource.Keepme, 468);
		}else if(id.Contains("106")){			
			// 106 and 107 unlock characters 1 and 4 at level 1. The lock icon and unlock button
			// are hidden only when that character is the one on screen.
			CharacterAttribute character = PlayerConfig.GetCharacter(1);
			character.isLocked = false;
			character.curLevel = 1;
			UpdateJuesePanel();
			
			if(GameState.iCurrentCharacter == 1)
			{
				unlockButton.gameObject.SetActive(false);
				characterLockIcon.gameObject.SetActive(false);
			}
			
			PlayerConfig.SaveCharactersConfig();
			Umeng.GA.Pay(6, Umeng.GA.PaySource.Keepme, "feifei", 1, 0);
		}else if(id.Contains("107")){			
			CharacterAttribute character = PlayerConfig.GetCharacter(4);
			character.isLocked = false;
			character.curLevel = 1;
			UpdateJuesePanel();
			
			if(GameState.iCurrentCharacter == 4)
			{
				unlockButton.gameObject.SetActive(false);
				characterLockIcon.gameObject.SetActive(false);
			}
			PlayerConfig.SaveCharactersConfig();
			Umeng.GA.Pay(10, Umeng.GA.PaySource.Keepme, "crq", 1, 0);
		}else if(id.Contains("111")){//当前角色max
			// 111 sets the on-screen character to its maxLevel and redraws the character panel,
			// which then shows the max button instead of the upgrade buttons.
			CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
			character.isLocked = false;
			character.curLevel = character.maxLevel;
			CharacterAttribute nCharAttrib = PlayerConfig.GetCharacterAttribute(GameState.iCurrentCharacter, character.maxLevel);
			UpdateJuesePanel();
			
			PlayerConfig.SaveCharactersConfig();
			Umeng.GA.Pay(10, Umeng.GA.PaySource.Keepme, "CharacterMaxUpgrade", 1, 0);			
		}else if(id.Contains("112")){ //宠物max		
			// 112 maxes the pet last opened in the upgrade panel, so iCurrentUpgradePetId must
			// still name that pet. The open panel is refreshed in place, with bCreate false.
			PetAttribute pet = PlayerConfig.GetPet(iCurrentUpgradePetId);
			pet.level = pet.maxLevel;
			PetAttribute nPetAttrib = PlayerConfig.GetPetAttribute(pet.id, pet.level);
			PlayerConfig.SavePlayerConfig();

			UpdatePetPanel();
			UpdatePetUpgradePanel(iCurrentUpgradePetId, false);
		}else if(id.Contains("115")){
			// 115 grants the super pack through OnLibaoRecieved and rebuilds the pet list from
			// PlayerConfig.pets. The top-right button switches to the resource pack once the super
			// pack is owned.
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER);
			libao.OnLibaoRecieved();
			
			UpdateJuesePanel();
			
			unlockButton.gameObject.SetActive(false);
			characterLockIcon.gameObject.SetActive(false);
			
			InitPetPanel();
			UpdatePetPanel();
			if(LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER).owned){
				superLibaoBtn.gameObject.SetActive(false);
				resLibaoBtn.gameObject.SetActive(true);
			}else{
				superLibaoBtn.gameObject.SetActive(true);
				resLibaoBtn.gameObject.SetActive(false);
			}
			
			PlayerConfig.SaveCharactersConfig();
			
		}else if(id.Contains("116")){
			// 116 grants the resource pack and returns to the character view through
			// OnShopBackBtnClick.
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES);
			libao.OnLibaoRecieved();
			
			OnShopBackBtnClick();
			
		}else if(id.Contains("117")){
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_XINSHOU);
			libao.OnLibaoRecieved();
		}else if(id.Contains("118")){
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SHOUCHONG);
			libao.OnLibaoRecieved();
			
		}else if(id.Contains("119")){
			// 119 rebuilds the pet list from scratch, so newly unlocked pets get items.
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);
			libao.OnLibaoRecieved();
			InitPetPanel();
			UpdatePetPanel();
		}else if(id.Contains("120")){
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_POWERUPS);
			libao.OnLibaoRecieved();
		}else if(id.Contains("121")){
			// 121 and 122 pair with ShowSuperLibao: 121 covers characters 1 and 3, and 122 covers
			// characters 2 and 4. The lock UI is hidden only if the character on screen is one of
			// them.
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_DAIMENG);
			libao.OnLibaoRecieved();
			UpdateJuesePanel();
			if(GameState.iCurrentCharacter == 1 || GameState.iCurrentCharacter == 3)
			{
				unlockButton.gameObject.SetActive(false);
				characterLockIcon.gameObject.SetActive(false);
			}
			
			PlayerConfig.SaveCharactersConfig();
		}else if(id.Contains("122")){
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_ZHUANGB);
			libao.OnLibaoRecieved();
			UpdateJuesePanel();
			
			if(GameState.iCurrentCharacter == 4 || GameState.iCurrentCharacter == 2)
			{
				unlockButton.gameObject.SetActive(false);
				characterLockIcon.gameObject.SetActive(false);
			}
			PlayerConfig.SaveCharactersConfig();
		}else if(id.Contains("123")){
			// 123 unlocks the wuling item for the character chosen in BuyWulingSuo, and refreshes
			// the wuling panel's button if that panel is still open.
			Debug.Log("pay success wuling id " + iWulingIdx);
			CharacterAttribute character = PlayerConfig.GetCharacter(iWulingIdx);
			character.isWulingUnLock = true;
			PlayerConfig.SaveCharactersConfig();
			
			if(wulingPanel != null && wulingPanel.activeSelf){
				wulingPanel.GetComponent<WulingPanel>().UpdateButton();
			}
		}
		
		shopPanelLolipop.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		shopPanelGoldegg.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		shopPanelEnergy.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
		mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		mainPanelEnergy.transform.FindChild("Energy Number").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
	}
	
	/// <summary>
	/// Same pattern as BuyEnergy but for lolipops, and it saves the props info after moving the
	/// amounts. Example: with 500 eggs, a row of 1000 lolipops for 100 eggs gives 1000 more
	/// lolipops and leaves 400 eggs.
	/// </summary>
	public void BuyLolipop(UILabel popcount, UILabel eggcount)
	{
		SoundManager.PlaySfxClickButton();
				
		int iCurCostEggNum = System.Convert.ToInt32(eggcount.text);
		int iCurBuyPopNum = System.Convert.ToInt32(popcount.text);
		
		if(GameData.GoldEggNum >= iCurCostEggNum){
			GameData.LolipopNum += iCurBuyPopNum;						
			GameData.GoldEggNum -= iCurCostEggNum;								
			
			GameData.SavePropsInfo();
			
			TDGAUtils.GetInstance().OnPurchase("lolipop" ,iCurBuyPopNum,iCurCostEggNum);
						
			shopPanelLolipop.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
			shopPanelGoldegg.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
			
			mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
			mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
			
			LogClientConnect.GetInstance().LogBuy(8, iCurBuyPopNum);
		}else{
			
			StartCoroutine(ShowResLibao(0.1f));
		}
	}
	
	/// <summary>
	/// Handler for GameEventManager.NetworkResult; it only logs the result.
	/// </summary>
	void NetworkResult(int id, int status, Login_Return o)
	{
		Debug.Log("HandleNetworkResult  id " + id + " status  object " + o);
	}
	
	// show gacha result
	void NetworkGachaResult(int status, Gacha_Return o)
	{
		// Server gacha results with status 1 take the same delayed path as local draws; any other
		// status is ignored.
		if(status == 1)
		{
			SoundManager.PlaySfxSlotResult();
			StartCoroutine(Corotine_UpdateGachaPanel(o));
		}
	}
	
	//抽奖后减去的 金蛋数 或 棒棒糖
	IEnumerator Corotine_UpdateGachaPanel(Gacha_Return o)
	{
			// Waits 2.5 s after the draw started, then charges it: request type 2 costs 2000
			// lolipops and type 1 costs 50 eggs. The balance was already checked at the click, but
			// the charge happens only here. It then clears bInGachaProcess and opens the result
			// panel.
			yield return new WaitForSeconds(2.5f);
			
			Debug.Log("Corotine_UpdateGachaPanel"  + iGachaRequestType);
			if(iGachaRequestType == 2)
			{
				
				// Lolipop spending also advances the lolipop-consumption achievement and, if
				// today's task list has one, the matching daily task, and then rebuilds the
				// achievement panel. Analytics receives 40 units, which is 2000 / 50, the lolipop
				// ratio used by the upgrade paths.
				GameData.LolipopNum -= 2000;
				TDGAUtils.GetInstance().OnPurchase("gacha",1,40d);
				LogClientConnect.GetInstance().LogBuy(6,2000);
				AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
				acha.currentCount += 2000;
				acha.SaveAttribute();
				DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_LOLIPOP);
				if(dta != null){
					dta.currentCount += 2000;
					dta.SaveAttribute();
				}
				UpdateAchievementPanel(false);
			}
			else if(iGachaRequestType == 1)
			{
				GameData.GoldEggNum -= 50;
				TDGAUtils.GetInstance().OnPurchase("gacha",1,50d);
				LogClientConnect.GetInstance().LogBuy(6,50);
			}
			
			
			UpdateTopPropLabel();
							
			bInGachaProcess = false;
			
			//show result
			UpdateGachaResultPanel(o);
					
	}
	
	/// <summary>
	/// Instantiates a fresh result panel under the UI root, re-finding the root if the field is
	/// null. It records the result type and value for the confirm handlers, then hands the panel
	/// the result together with this component.
	/// </summary>
	void UpdateGachaResultPanel(Gacha_Return o)
	{
		if(uiRoot == null){
			uiRoot = GameObject.Find("UI Root");
		}
		
		
		gachaResultPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Mainscene/Gacha Result Panel") as GameObject);
		
		gachaResultDisplayPanel = gachaResultPanel.GetComponent<GachaResultPanel>();
		
		iGachaType = o.gacha_type;
		iGachaValue = o.gacha_value;
		
		gachaResultDisplayPanel.SetGachaResult(o, this);
	}
	
	/// <summary>
	/// Fades the backdrop in and tweens the content to the origin over 0.4 s after a 0.2 s delay,
	/// with EaseOutBack. The update type ignores timeScale, so the tween still runs while the game
	/// is paused.
	/// </summary>
	void ShowGachaResultPanel()
	{				
		gachaResultPanel.transform.Find("bg").GetComponent<TweenAlpha>().Play();
		
		TweenParms param = new TweenParms();
		param.Prop("localPosition", new Vector3(0,0,0),false).Ease(EaseType.EaseOutBack, 1f, HOTween.defEasePeriod).Delay(0.2f).UpdateType(UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(gachaResultPanel.transform.Find("Content"), 0.4f, param);
	}
	
	/// <summary>
	/// Destroys the result panel one second after being started.
	/// </summary>
	IEnumerator DismissGachaResultEx()
	{
		yield return new WaitForSeconds(1.0f);
		DestroyImmediate(gachaResultPanel);
	}
	
	/// <summary>
	/// Credits the currency prize from the last draw: type 1 adds eggs, type 2 adds lolipops, and
	/// any other type adds nothing. The main-panel widgets are looked up again if null before their
	/// labels are refreshed. The result panel is then removed, and every third draw triggers the
	/// pet pack offer.
	/// </summary>
	public void OnGachaLolipopResutConfirmBtnClick(int value)
	{
		SoundManager.PlaySfxClickButton();
		
		if(iGachaType == 1) //egg
		{
			GameData.GoldEggNum += value;
		}else if(iGachaType == 2){ //棒棒糖
			GameData.LolipopNum += value;
		}
		
		//update main scene
		if( mainPanelEnergy == null ) {
			mainPanelEnergy = uiRoot.transform.FindChild("Main Panel/Energy").gameObject;
		}
		if( mainPanelLolipop == null ) {
			mainPanelLolipop = uiRoot.transform.FindChild("Main Panel/Lolipop").gameObject;
		}
		if( mainPanelGoldegg == null ) {
			mainPanelGoldegg = uiRoot.transform.FindChild("Main Panel/Goldegg").gameObject;
		}
		mainPanelEnergy.transform.FindChild("Energy Number").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
		mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		
		// SetActive(false) hides the panel at once, because Destroy only takes effect at the end
		// of the frame.
		gachaResultDisplayPanel.gameObject.SetActive(false);
		Destroy(gachaResultDisplayPanel.gameObject);
		gachaResultDisplayPanel = null;
		
		if(iGachaClickCount % 3 == 0)
		{
			StartCoroutine(ShowPetLibao(0.2f));
		}
	}
	
	/// <summary>
	/// Power-up prize: the item count goes up by one and is stored, so a count of 2 becomes 3.
	/// </summary>
	public void OnGachaPowerupConfirmBtnClick(int value)
	{
		PowerupItemAttribute powerup = PlayerConfig.GetPowerupItem(value);
		int count = (1 + powerup.count);
		PlayerConfig.UpdatePowerupItem(value, count);
		
		gachaResultDisplayPanel.gameObject.SetActive(false);
		Destroy(gachaResultDisplayPanel.gameObject);
		gachaResultDisplayPanel = null;
		
		if(iGachaClickCount % 3 == 0)
		{
			StartCoroutine(ShowPetLibao(0.2f));
		}
	}
	
	/// <summary>
	/// Pet prize kept and equipped: the pet is unlocked at level 1, added to the pet list as the
	/// pet in use, and saved.
	/// </summary>
	public void OnGachaPetResultUseBtnClick(int value)
	{
		SoundManager.PlaySfxClickButton();
		
		PetAttribute pet = PlayerConfig.GetPet(value);
		pet.isLocked = false;
		pet.level = 1;
		
		AddNewPetToPanel(pet,true);
	
		PlayerConfig.SavePlayerConfig();
		
		gachaResultDisplayPanel.gameObject.SetActive(false);
		Destroy(gachaResultDisplayPanel.gameObject);
		gachaResultDisplayPanel = null;
		
		if(iGachaClickCount % 3 == 0)
		{
			StartCoroutine(ShowPetLibao(0.2f));
		}
	}
	
	/// <summary>
	/// Pet prize kept without equipping: same as the use button, except the pet in use stays
	/// unchanged.
	/// </summary>
	public void OnGachaPetResultBaiBaoBtnClick(int value)
	{
		SoundManager.PlaySfxClickButton();
		
		PetAttribute pet = PlayerConfig.GetPet(value);
		pet.isLocked = false;
		pet.level = 1;
		
		AddNewPetToPanel(pet);
		
		PlayerConfig.SavePlayerConfig();
				
		gachaResultDisplayPanel.gameObject.SetActive(false);
		Destroy(gachaResultDisplayPanel.gameObject);
		gachaResultDisplayPanel = null;
		
		if(iGachaClickCount % 3 == 0)
		{
			StartCoroutine(ShowPetLibao(0.2f));
		}
	}
	
	/// <summary>
	/// Appends one item for the pet to the pet grid. The name PetItem_&lt;imagename&gt;_&lt;id&gt;
	/// is the only link back to the pet: UpdatePetPanel and the item click handlers split it on '_'
	/// and parse the last part as the id, so the id must come last.
	/// </summary>
	void AddNewPetToPanel(PetAttribute pet, bool bUse = false)
	{
		GameObject petGrid = petPanel.transform.Find("Scroll View/Grid").gameObject;
		UIGrid grid = petGrid.GetComponent<UIGrid>();
		
		GameObject petItem = NGUITools.AddChild(petGrid, Resources.Load("UI/Chongwu Item") as GameObject);
		petItem.name = "PetItem_" + pet.imagename + "_" + pet.id;
				
		string spriteName = "fc_" + pet.imagename;
		Debug.Log("t name " + spriteName);
		petItem.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "fc_" + pet.imagename;
		petItem.transform.FindChild("Name").GetComponent<UILabel>().text = pet.displayName + " LV." + pet.level + "/" + pet.maxLevel;
		petItem.transform.FindChild("Desp").GetComponent<UILabel>().text = pet.bufDesp;
		
		GameObject upgradeBtn = petItem.transform.FindChild("Upgrade Button").gameObject;
		UIEventListener.Get(upgradeBtn).onClick = OnPetItemButtonClick;
		
		GameObject icon = petItem.transform.FindChild("Icon").gameObject;
		UIEventListener.Get(icon).onClick = OnPetItemIconClick;
		
		// Only the use path changes the pet in use; saving is left to the caller.
		if(bUse){
			PlayerConfig.iCurUsedPet = pet.id;
		}
		
		// repositionNow asks the UIGrid to lay out its children again on its next update.
		grid.repositionNow = true;
		
		UpdatePetPanel();
	}
	
	/// <summary>
	/// Overwrites the local balances with the server's values: gem becomes gold eggs, coin becomes
	/// lolipops and ticket becomes energy.
	/// </summary>
	void UpdatePlayerLolipop(Player_info info)
	{
		GameData.GoldEggNum = info.gem;
		GameData.LolipopNum = info.coin;
		GameData.EnergyNum = info.ticket;
		
		mainPanelEnergy.transform.FindChild("Energy Number").GetComponent<UILabel>().text = info.ticket.ToString();
		mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = info.coin.ToString();
		mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = info.gem.ToString();
		
	}
	
	/// <summary>
	/// Rebuilds the rank list. Destroy is deferred to the end of the frame, so childCount stays
	/// constant in the first loop and every old child is removed. Ranks 1 to 3 use their own
	/// prefabs; any other rank uses the generic prefab and writes its number into the Player Rank
	/// label.
	/// </summary>
	void UpdateRankPanelData(List<Rank_info> infos)
	{
		if(rankPanel == null)
		{
			rankPanel = GameObject.Find("UI Root/Rank Panel");
		}
		
		GameObject rankGrid = rankPanel.transform.FindChild("Scroll View/Grid").gameObject;
		UIGrid grid = rankGrid.GetComponent<UIGrid>();
		List<Transform> items = grid.GetChildList();
		for(int j=0;j<rankGrid.transform.childCount;j++)
		{															
			GameObject child = rankGrid.transform.GetChild(j).gameObject;														
			Destroy(child);
			grid.Reposition();
		}
		
		for(int i=0;i<infos.Count;i++)
		{
			Rank_info rankinfo = infos[i];
			GameObject oneitem = null;
			if(rankinfo.rank == 1)
			{
				oneitem = NGUITools.AddChild(rankGrid, Resources.Load("UI/RankItem_num1") as GameObject);
				oneitem.name = "RankItem1";
			}
			else if(rankinfo.rank == 2 )
			{
				oneitem = NGUITools.AddChild(rankGrid, Resources.Load("UI/RankItem_num2") as GameObject);
				oneitem.name = "RankItem2";
			}
			else if(rankinfo.rank == 3 )
			{
				oneitem = NGUITools.AddChild(rankGrid, Resources.Load("UI/RankItem_num3") as GameObject);
				oneitem.name = "RankItem3";
			}
			else
			{
				oneitem = NGUITools.AddChild(rankGrid, Resources.Load("UI/RankItem") as GameObject);
				// Generic items are named by list position, so the 5th entry becomes RankItem5.
				oneitem.name = "RankItem" + (i+1);
				oneitem.transform.FindChild("Player Rank").GetComponent<UILabel>().text = rankinfo.rank.ToString();
			}
			
			oneitem.transform.FindChild("Player Name").GetComponent<UILabel>().text = rankinfo.nick_name;
			oneitem.transform.FindChild("Player Score").GetComponent<UILabel>().text = rankinfo.week_score.ToString();
			// Character ids 0 to 4 map to icon names; an unknown id yields a null sprite name.
			oneitem.transform.FindChild("Player Icon").GetComponent<UISprite>().spriteName = GetPlayerIconName(rankinfo.week_charactor_id);
			oneitem.transform.FindChild("Player Level").GetComponent<UILabel>().text = ("Lv." + rankinfo.week_charactor_lv);		
			
			grid.Reposition();
		}
	}
	
	/// <summary>
	/// Returns the five star children Star0..Star4 of go, in order; a missing child throws.
	/// </summary>
	GameObject[] GetStarGroup(GameObject go)
	{
		GameObject[] res = new GameObject[5];
		
		res[0] = go.transform.FindChild("Star0").gameObject;
		res[1] = go.transform.FindChild("Star1").gameObject;
		res[2] = go.transform.FindChild("Star2").gameObject;
		res[3] = go.transform.FindChild("Star3").gameObject;
		res[4] = go.transform.FindChild("Star4").gameObject;
		
		return res;
	}
	
	/// <summary>
	/// Maps a character id to its icon sprite name; ids outside 0 to 4 return null.
	/// </summary>
	string GetPlayerIconName(int id)
	{		
		if(id == 0){
			return "zhuzhuxia";
		}else if(id == 1){
			return "feifei";
		}else if(id == 4){
			return "chaorenqiang";
		}else if(id == 2){
			return "bobi";
		}else if(id == 3){
			return "xiaodaidai";
		}
		
		return null;
	}
	
	//Animation Interface
	IEnumerator InitMainSceneEx()
	{
		// Runs after the daily award is taken: wait 0.3 s, play a hit sound, wait 0.3 s, slide the
		// award panel away, wait 0.4 s, then build the menu and re-arm the award button guard.
		// OnDailyAwardButtonClick starts it by name.
		yield return new WaitForSeconds(0.3f);
		
		SoundManager.PlaySfxHitContact();
		
		yield return new WaitForSeconds(0.3f);
		DismissDailyAwardPanel();
		
		yield return new WaitForSeconds(0.4f);
		InitMainSceneUI();
		
		bDailyAwardBtnClicked = false;
	}
	
	/// <summary>
	/// Builds the menu, either after the award panel or directly from Start. It activates the main
	/// and character panels, looks up the character controls, shows the current character and its
	/// dialogue, and prepares every sub-panel. Both the current and last panel are set to the
	/// character panel, so the first sidebar switch flips away from it. It also handles the shop
	/// jump requested from outside, the pet model, the pack buttons and the delayed gift panel.
	/// </summary>
	void InitMainSceneUI()
	{		
		mainPanel.SetActive(true);
		juesePanel.SetActive(true);
		petPanel.SetActive(false);
		achievementsPanel.SetActive(false);
		settingPanel.SetActive(false);
		settingSideBar.SetActive(false);
		shopPanel.SetActive(false);
		
		characterLockIcon = mainPanel.transform.FindChild("Lock");
		unlockButton = mainPanel.transform.FindChild("Unlock Button");
		upgradeButton = mainPanel.transform.FindChild("Upgrade Button");
		upgradeMaxButton = mainPanel.transform.FindChild("Upgrade Max Button");
		characterMaxButton = mainPanel.transform.FindChild("Max Button");
		
		// Sets the initial look of the endless button; Update rewrites it every frame.
		if(GameData.iCurrentMaxGuanka < 6)
		{
			endlessButton.GetComponent<UIButton>().enabled = true;
			endlessButton.GetComponent<UISprite>().spriteName = "wujing_btn_disable";
			endlessButton.FindChild("Adventure Button-XP").gameObject.SetActive(false);
		}
		else
		{
			endlessButton.GetComponent<UIButton>().enabled = true;
			endlessButton.GetComponent<UISprite>().spriteName = "wujing_btn_enable";
			endlessButton.FindChild("Adventure Button-XP").gameObject.SetActive(true);
		}
		
		characterArray[GameState.iCurrentCharacter].SetActive(true);
		
		//load dialogue
		InitDialogue();
		
		CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		// A locked character shows only the unlock button. An unlocked character at max level
		// shows the max button and raises the play buttons; otherwise it shows the upgrade-to-max
		// button.
		if(character.isLocked){
			unlockButton.gameObject.SetActive(true);
			upgradeButton.gameObject.SetActive(false);
			upgradeMaxButton.gameObject.SetActive(false);
		}else{
			unlockButton.gameObject.SetActive(false);
			upgradeButton.gameObject.SetActive(true);
			if(character.curLevel == character.maxLevel){
					characterMaxButton.gameObject.SetActive(true);
					
					SetPlayAndEndlessBtnPos(true);
			}else{
				upgradeMaxButton.gameObject.SetActive(true);
			}
		}
		
		iCurrentPanelId = JUESE_PANEL;
		iLastPanelId = JUESE_PANEL;
		currentPanel = juesePanel;
		lastPanel = juesePanel;
		
		//juese panel control
		PlayButtonBreath();
		
		Debug.Log("before call ClientConnet ");
		//shop update
		shopPanelLolipop.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		shopPanelGoldegg.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		shopPanelEnergy.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
		mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		mainPanelEnergy.transform.FindChild("Energy Number").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
		
		//juesePanel
		InitJuesePanel();
		
		InitPetPanel();
		InitSettingAndSidePanel();
		
		UpdateJuesePanel();
		UpdateAchievementPanel(false);	
		UpdatePetPanel();
		UpdateSidebar(JUESE_PANEL);
		
		// Consumed once: opens the shop on the lolipop tab and clears the flag.
		if(bShopFromJiesuan)
		{
			OnPlusLolipopClick();
			bShopFromJiesuan = false;
		}
		
		// Shows the model of the pet in use: every model whose name contains the pet's imagename
		// is activated and the rest are hidden.
		PetAttribute pet = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
		
		for(int i=0;i<petArray.Length;i++)
		{
			if(petArray[i].name.Contains(pet.imagename)){
				petArray[i].SetActive(true);
			}
			else{
				petArray[i].SetActive(false);
			}
		}
		
		if(LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER).owned){
			superLibaoBtn.gameObject.SetActive(false);
			resLibaoBtn.gameObject.SetActive(true);
		}else{
			superLibaoBtn.gameObject.SetActive(true);
			resLibaoBtn.gameObject.SetActive(false);
		}
				
		// The automatic gift panel appears 0.8 s later unless the GameState build flag set in
		// Awake is true.
		if(!GameState.isXiaomiBuild){
			StartCoroutine(ShowGiftPanel(0.8f));
		}
	}
	
	/// <summary>
	/// Places the play and adventure buttons. The raised layout is 20 units higher (y -201 and -205
	/// instead of -221 and -225) and is used while the max-level button is shown.
	/// </summary>
	void SetPlayAndEndlessBtnPos(bool bUp)
	{
		if(!bUp)
		{
			playButton.localPosition = new Vector3(350,-221,0);
			endlessButton.localPosition = new Vector3(140,-225,0);
		}
		else
		{
			endlessButton.localPosition = new Vector3(140,-205,0);
			playButton.localPosition = new Vector3(350,-201,0);
		}
	}
	
	/// <summary>
	/// Public entry that lets other panels reopen the gift panel after 0.1 s.
	/// </summary>
	public void ShowLibaoPanelEx()
	{
		StartCoroutine(ShowGiftPanel(0.1f));
	}
	
	/// <summary>
	/// Rebuilds the pet list from PlayerConfig.pets, skipping locked pets and keeping the two
	/// button containers. Old items are destroyed only at the end of the frame, so they are still
	/// in the grid when the new ones are added. Each new item gets the name format UpdatePetPanel
	/// parses, its icon, name, level progress and click handlers, and a ticker shown only on the
	/// pet in use.
	/// </summary>
	void InitPetPanel()
	{
		GameObject petGrid = petPanel.transform.Find("Scroll View/Grid").gameObject;
		UIGrid grid = petGrid.GetComponent<UIGrid>();
		
		//RemoveChild
		foreach(Transform child in petGrid.transform)
		{
			if(!child.name.Contains("Top Button Container") && !child.name.Contains("Libao Button Container"))
			{
				Destroy(child.gameObject);
			}
		}
		
		foreach(PetAttribute pet in PlayerConfig.pets)
		{
			if(pet.isLocked)
			{
				continue;
			}
			
			GameObject petItem = NGUITools.AddChild(petGrid, Resources.Load("UI/Chongwu Item") as GameObject);
			petItem.name = "PetItem_" + pet.imagename + "_" + pet.id;
			
			
			string spriteName = "fc_" + pet.imagename;
			petItem.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "fc_" + pet.imagename;
			petItem.transform.FindChild("Name").GetComponent<UILabel>().text = pet.displayName + " LV." + pet.level + "/" + pet.maxLevel;
			petItem.transform.FindChild("Desp").GetComponent<UILabel>().text = pet.bufDesp;
			// Example: level 3 of 10 fills the bar to 0.3.
			petItem.transform.FindChild("Progress Bar").GetComponent<UISlider>().value = (float)pet.level / (float)pet.maxLevel;
			
			GameObject upgradeBtn = petItem.transform.FindChild("Upgrade Button").gameObject;
			UIEventListener.Get(upgradeBtn).onClick = OnPetItemButtonClick;
					
			GameObject icon = petItem.transform.FindChild("Icon").gameObject;
			UIEventListener.Get(icon).onClick = OnPetItemIconClick;
			
			if(PlayerConfig.iCurUsedPet == pet.id){				
				icon.transform.FindChild("Ticker").gameObject.SetActive(true);
			}else{
				icon.transform.FindChild("Ticker").gameObject.SetActive(false);
			}
		}
		
		grid.repositionNow = true;
	}
	
	/// <summary>
	/// Refreshes the existing pet items without recreating them. Each child named PetItem_ is
	/// mapped to its pet by the id after the last underscore. Its label, progress, upgrade button
	/// sprite (max or normal) and ticker are then set from the pet's attributes at its current
	/// level.
	/// </summary>
	public void UpdatePetPanel()
	{
		GameObject petGrid = petPanel.transform.Find("Scroll View/Grid").gameObject;
		UIGrid grid = petGrid.GetComponent<UIGrid>();
		
		List<Transform> items = grid.GetChildListEx();
		foreach(Transform child in items)
		{
			string childName = child.gameObject.name;
			if(!childName.Contains("PetItem_")){
				continue;
			}
			
			// Example: PetItem_cat_7 splits into three parts, and the last part, 7, is the pet id.
			// An imagename containing underscores still works, because only the last part is used.
			string[] parts = childName.Split(new char[]{'_'});
			
			string lastPart = parts[parts.Length-1];
			int petId = System.Convert.ToInt32(lastPart);
			
			PetAttribute pet = PlayerConfig.GetPet(petId);
			PetAttribute nPetAttribute = PlayerConfig.GetPetAttribute(pet.id, pet.level);
			child.FindChild("Name").GetComponent<UILabel>().text = nPetAttribute.displayName + " LV." + nPetAttribute.level + "/" + nPetAttribute.maxLevel;
			child.FindChild("Progress Bar").GetComponent<UISlider>().value = (float)nPetAttribute.level / (float)nPetAttribute.maxLevel;
			if(nPetAttribute.level >= nPetAttribute.maxLevel){
				child.FindChild("Upgrade Button").GetComponent<UISprite>().spriteName = "upgrade_pet_item_max";	
			}else{
				child.FindChild("Upgrade Button").GetComponent<UISprite>().spriteName = "chongwu_shengji2";
			}
			
			if(PlayerConfig.iCurUsedPet == nPetAttribute.id){
				child.Find("Icon/Ticker").gameObject.SetActive(true);
			}else{
				child.Find("Icon/Ticker").gameObject.SetActive(false);
			}

		}
		
		grid.repositionNow = true;
	}
	
	/// <summary>
	/// Selecting a pet by its icon makes the id from the item name the pet in use, refreshes the
	/// list tickers, saves the choice and shows the matching pet model.
	/// </summary>
	void OnPetItemIconClick(GameObject icon)
	{
		SoundManager.PlaySfxClickButton();
		
		Transform petItem = icon.transform.parent;
		string itemName = petItem.gameObject.name;
		string[] parts = itemName.Split(new char[]{'_'});
		
		string lastPart = parts[parts.Length-1];
		int petId = System.Convert.ToInt32(lastPart);
		
		PlayerConfig.iCurUsedPet = petId;
		
		PlayerConfig.iCurUsedPet = petId;
		UpdatePetPanel();
		PlayerConfig.SavePlayerConfig();
		
		PetAttribute pet = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
		for(int i=0;i<petArray.Length;i++)
		{
			if(petArray[i].name.Contains(pet.imagename)){
				petArray[i].SetActive(true);
			}
			else{
				petArray[i].SetActive(false);
			}
		}		
	}
	
	/// <summary>
	/// Upgrade button on a pet item. It records the pet as iCurrentUpgradePetId and ignores pets
	/// already at max level. It opens the upgrade panel only if the current balance covers the
	/// price, hiding the main, sidebar, panel and character views first; otherwise it offers the
	/// resource pack.
	/// </summary>
	void OnPetItemButtonClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		
		//find petid through item name
		Transform petItem = button.transform.parent;
		string itemName = petItem.gameObject.name;
		string[] parts = itemName.Split(new char[]{'_'});
		
		string lastPart = parts[parts.Length-1];
		int petId = System.Convert.ToInt32(lastPart);
		
		iCurrentUpgradePetId = petId;
		
		PetAttribute pet = PlayerConfig.GetPet(petId);
		if(pet.level >= pet.maxLevel){
			return;
		}
		
		bool enough = IsEnoughToGet(pet.upgradePriceType, pet.upgradPrice);
		if(enough)
		{
			mainPanel.SetActive(false);
			settingSideBar.SetActive(false);
			lastPanel.SetActive(false);
			currentPanel.SetActive(false);
			petPanel.SetActive(false);
			achievementsPanel.SetActive(false);
			juesePanel.SetActive(false);
			characterArray[GameState.iCurrentCharacter].SetActive(false);
			
			UpdatePetUpgradePanel(petId);
			petUpgradePanel.SetActive(true);
			
			// Slides the new panel's content to the origin in 0.3 s, independent of timeScale.
			TweenParms param = new TweenParms();
			param.Prop("localPosition",new Vector3(0,0,0),false).Ease(EaseType.EaseInBack).UpdateType(UpdateType.TimeScaleIndependentUpdate);
			HOTween.To(petUpgradePanel.transform.Find("Content"), 0.3f, param);
		}
		else
		{
			//show resource libao
			StartCoroutine(ShowResLibao(0.1f));
		}
	}
	
	/// <summary>
	/// Builds a new upgrade panel for petId and slides it in without hiding other views; it is
	/// called from outside this class.
	/// </summary>
	public void ShowPetUpgradePanel(int petId)
	{
		UpdatePetUpgradePanel(petId);
		
		TweenParms param = new TweenParms();
		param.Prop("localPosition",new Vector3(0,0,0),false).Ease(EaseType.EaseInBack).UpdateType(UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(petUpgradePanel.transform.Find("Content"), 0.3f, param);
	}
	
	/// <summary>
	/// Returns true when the balance of the given currency covers price, and true for any type
	/// other than gold eggs or lolipops. Example: a price of 300 lolipops with 250 owned returns
	/// false.
	/// </summary>
	private bool IsEnoughToGet(int type, int price)
	{
		if(type == ConsumeType.GOLDEGG){
			if(price > GameData.GoldEggNum){
				return false;
			}
		}else if(type == ConsumeType.LOLIPOP){
			if(price > GameData.LolipopNum){
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Confirm button in the pet upgrade panel. It rechecks the balance, charges it, raises the pet
	/// one level, refreshes the list and the open panel in place, and saves. Pets at max level are
	/// ignored. If the balance is short, the resource pack opens and the panel is destroyed.
	/// </summary>
	public void OnPetUpgradePanelConfirmClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		
		int petId = iCurrentUpgradePetId;
		
		PetAttribute pet = PlayerConfig.GetPet(petId);
		Debug.Log("pet attribut " + pet.level);
		if(pet.level >= pet.maxLevel){
			return;
		}
		
		//check players lolipop
		bool bCanUpgrade = true;
		if(pet.upgradePriceType == ConsumeType.LOLIPOP){
			if(pet.upgradPrice > GameData.LolipopNum){
				bCanUpgrade = false;
			}
		}else if(pet.upgradePriceType == ConsumeType.GOLDEGG){
			if(pet.upgradPrice > GameData.GoldEggNum){
				bCanUpgrade = false;
			}
		}
		
		if(bCanUpgrade)
		{			
			//update player lolipop
			if(pet.upgradePriceType == ConsumeType.LOLIPOP){
				
				// Lolipop spending also counts toward the consumption achievement and daily task.
				// Analytics receives price / 50, so 1000 lolipops report as 20.
				GameData.LolipopNum -= pet.upgradPrice;
				TDGAUtils.GetInstance().OnPurchase("pet upgrade",1,pet.upgradPrice/50d);
				LogClientConnect.GetInstance().LogBuy(4,pet.id);
				
				AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
				acha.currentCount += pet.upgradPrice;
				acha.SaveAttribute();
				
				DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_LOLIPOP);
				if(dta != null){
					dta.currentCount += pet.upgradPrice;
					dta.SaveAttribute();
				}
				
				UpdateAchievementPanel(false);
			}else if(pet.upgradePriceType == ConsumeType.GOLDEGG){
				GameData.GoldEggNum -= pet.upgradPrice;
				TDGAUtils.GetInstance().OnPurchase("pet upgrade",1,pet.upgradPrice);
				LogClientConnect.GetInstance().LogBuy(4,pet.id);
			}
			
			UpdateTopPropLabel();
		}
		else
		{	
			StartCoroutine(ShowResLibao(0.1f));
			Destroy(petUpgradePanel.gameObject);
			return;
		}
		
		// The level rises only after a successful charge; the failure case returned above.
		pet.level += 1;
		PetAttribute nPetAttrib = PlayerConfig.GetPetAttribute(pet.id, pet.level);
		
		UpdatePetPanel();		
		UpdatePetUpgradePanel(iCurrentUpgradePetId, false);

		PlayerConfig.SavePlayerConfig();
	}
	
	/// <summary>
	/// Starts the real-money max upgrade for the pet in the open panel; OnPaySuccess handles suffix
	/// 112 using iCurrentUpgradePetId.
	/// </summary>
	public void OnPetUpgradeMaxBtnClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		
		string success = "GameGUI|OnPaySuccess|";
		AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.MaxUpgrade, success + "112", string.Empty);
	}
	
	/// <summary>
	/// Slides the panel content to y = 950 over 0.3 s and destroys the panel 0.2 s later. The
	/// button argument is not read, so DismissLibaoPanel can call this with null.
	/// </summary>
	public void OnPetUpgradePanelCloseClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		
		TweenParms param = new TweenParms();
		param.Prop("localPosition",new Vector3(0,950,0),false).Ease(EaseType.EaseInBack).UpdateType(UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(petUpgradePanel.transform.Find("Content"), 0.3f, param);
		
		StartCoroutine("DismissPetUpgradePanelEx");
		
	}
	
	/// <summary>
	/// After destroying the panel, returns to the character view unless the pet gallery is open
	/// underneath.
	/// </summary>
	IEnumerator DismissPetUpgradePanelEx()
	{
		yield return new WaitForSeconds( 0.2f );
		Destroy(petUpgradePanel);
		
		if(petGalleryPanel == null || !petGalleryPanel.activeSelf){
			OnShopBackBtnClick();
		}
	}
	
	/// <summary>
	/// Same slide-out as closing; the follow-up coroutine then opens the gacha panel.
	/// </summary>
	public void OnPetUpgradeChoujiangClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		
		TweenParms param = new TweenParms();
		param.Prop("localPosition",new Vector3(0,950,0),false).Ease(EaseType.EaseInBack).UpdateType(UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(petUpgradePanel.transform.Find("Content"), 0.3f, param);
		
		StartCoroutine("DismissPetUpgradePanelShowChoujiang");
	}
	
	/// <summary>
	/// Goes from the pet gallery straight to the gacha panel.
	/// </summary>
	public void OnPetGalleryChoujiangclick()
	{			
		Destroy(petGalleryPanel);
		OnGachaBtnClick();
	}
	
	/// <summary>
	/// Destroys the upgrade panel and the gallery, then opens the gacha panel.
	/// </summary>
	IEnumerator DismissPetUpgradePanelShowChoujiang()
	{
		yield return new WaitForSeconds( 0.2f );
		Destroy(petUpgradePanel);
		Destroy(petGalleryPanel);
		OnGachaBtnClick();
	}
	
	/// <summary>
	/// Redraws the character panel for GameState.iCurrentCharacter: the name sprite, level, the
	/// three stat rows with their bars, the skill text, the lock and upgrade controls, the
	/// play-button layout and the wuling icon.
	/// </summary>
	void UpdateJuesePanel()
	{
		//set character name
		//get width of new name
		characterName.GetComponent<UISprite>().spriteName = jueseName[0];
		// The first name in jueseName is the width reference. The name is sized to its atlas
		// sprite and moved left by half the width difference from the stored position. Example: a
		// reference width of 200 and a new width of 160 give an x shift of -20; for a
		// centre-pivoted sprite this keeps the left edge where the reference name's left edge was.
		float oldWidth = characterName.GetComponent<UISprite>().GetAtlasSprite().width;
		float oldHeight = characterName.GetComponent<UISprite>().GetAtlasSprite().height;
		
		characterName.GetComponent<UISprite>().spriteName = jueseName[GameState.iCurrentCharacter];
		float newWidth = characterName.GetComponent<UISprite>().GetAtlasSprite().width;
		float newHeight = characterName.GetComponent<UISprite>().GetAtlasSprite().height;
		characterName.GetComponent<UISprite>().SetDimensions((int)newWidth, (int)newHeight);
		
		Vector3 nameNewPos = originZZXLabelpos;
		nameNewPos.x -= (oldWidth - newWidth )/2;
		
		characterName.localPosition = nameNewPos;
		
		string currentLevel = "LV. " + PlayerConfig.players[GameState.iCurrentCharacter].curLevel;
		levelLabel.GetComponent<UILabel>().text = currentLevel;		
		
		//棒棒糖
		string currentLolipopStr = (PlayerConfig.players[GameState.iCurrentCharacter].curLolipopBuf * 100) + "%";
		lolipopLowLabel.GetComponent<UILabel>().text = currentLolipopStr;
		lolipopHighLabel.GetComponent<UILabel>().text = (PlayerConfig.players[GameState.iCurrentCharacter].nextLolipopBuf * 100) + "%";
		
		lolipopProgressBar.GetComponent<UISlider>().value = PlayerConfig.players[GameState.iCurrentCharacter].curLolipopBuf / PlayerConfig.players[GameState.iCurrentCharacter].maxLolipopoBuf;
		// Bar width scales with the character's maximum: maxLolipopoBuf / 0.65, capped at 1. A
		// maximum of 0.325 draws the bar at half width.
		float xscale = PlayerConfig.players[GameState.iCurrentCharacter].maxLolipopoBuf / 0.65f;
		if(xscale > 1)
			xscale = 1;
		lolipopProgressBar.localScale = new Vector3(xscale, 1, 1);
		
		// life
		lifeLowLabel.GetComponent<UILabel>().text = PlayerConfig.players[GameState.iCurrentCharacter].curHP.ToString();
		lifeHighLabel.GetComponent<UILabel>().text = PlayerConfig.players[GameState.iCurrentCharacter].nextHP.ToString();
		lifeProgressBar.GetComponent<UISlider>().value = (float)PlayerConfig.players[GameState.iCurrentCharacter].curHP / (float)PlayerConfig.players[GameState.iCurrentCharacter].maxHP;
		// Life uses the same scaling with 400 as the full-width maximum, so maxHP 300 gives 0.75.
		xscale = PlayerConfig.players[GameState.iCurrentCharacter].maxHP / 400f;
		if(xscale > 1)
			xscale = 1;
		
		lifeProgressBar.localScale = new Vector3(xscale, 1, 1);
		
		//score
		string currentScoreStr = (PlayerConfig.players[GameState.iCurrentCharacter].curScoreBuf * 100) + "%";
		scoreLowLabel.GetComponent<UILabel>().text = currentScoreStr;
		scoreHighLabel.GetComponent<UILabel>().text = (PlayerConfig.players[GameState.iCurrentCharacter].nextScoreBuf * 100) + "%";
		
		scoreProgressBar.GetComponent<UISlider>().value = PlayerConfig.players[GameState.iCurrentCharacter].curScoreBuf / PlayerConfig.players[GameState.iCurrentCharacter].maxScoreBuf;
		// Score uses 0.8 as the full-width maximum.
		xscale = PlayerConfig.players[GameState.iCurrentCharacter].maxScoreBuf / 0.8f;
		if(xscale > 1)
			xscale = 1;
		scoreProgressBar.localScale = new Vector3(xscale, 1, 1);
		// skill
		specialSkillLabel.GetComponent<UILabel>().text = "特殊技能：" + PlayerConfig.players[GameState.iCurrentCharacter].skillDesp;
		
		// Locked: lock icon and unlock button only. Unlocked at max level: max button and raised
		// play buttons. Otherwise both upgrade buttons show, and the upgrade button's sprite and
		// price label follow the price currency.
		if(PlayerConfig.players[GameState.iCurrentCharacter].isLocked)
		{
			characterLockIcon.gameObject.SetActive(true);
			unlockButton.gameObject.SetActive(true);
			upgradeButton.gameObject.SetActive(false);
			upgradeMaxButton.gameObject.SetActive(false);
			characterMaxButton.gameObject.SetActive(false);
			
			SetPlayAndEndlessBtnPos(false);
		}
		else
		{
			characterLockIcon.gameObject.SetActive(false);
			unlockButton.gameObject.SetActive(false);
			
			upgradeButton.gameObject.SetActive(true);
			
			if(PlayerConfig.players[GameState.iCurrentCharacter].curLevel == PlayerConfig.players[GameState.iCurrentCharacter].maxLevel)
			{
				upgradeButton.gameObject.SetActive(false);
				upgradeMaxButton.gameObject.SetActive(false);
				characterMaxButton.gameObject.SetActive(true);
				
				SetPlayAndEndlessBtnPos(true);
			}
			else
			{
				upgradeButton.gameObject.SetActive(true);
				upgradeMaxButton.gameObject.SetActive(true);
				characterMaxButton.gameObject.SetActive(false);
		
				SetPlayAndEndlessBtnPos(false);
				
				int upgradePriceType1 = PlayerConfig.players[GameState.iCurrentCharacter].upgradePriceType;
				int upgradePrice1 = PlayerConfig.players[GameState.iCurrentCharacter].upgradPrice;
			
				upgradeButton.GetComponent<UIButton>().enabled = true;
				if(upgradePriceType1 == ConsumeType.LOLIPOP)
				{
					upgradeButton.GetComponent<UIButton>().normalSprite = "upgrade_cha_lolipop";
					upgradeButton.GetComponent<UISprite>().spriteName = "upgrade_cha_lolipop";
					upgradeButton.transform.FindChild("Price").GetComponent<UILabel>().text = upgradePrice1.ToString();
				}
				else if(upgradePriceType1 == ConsumeType.GOLDEGG)
				{
					upgradeButton.GetComponent<UIButton>().normalSprite = "upgrade_cha_gold";
					upgradeButton.GetComponent<UISprite>().spriteName = "upgrade_cha_gold";
					upgradeButton.transform.FindChild("Price").GetComponent<UILabel>().text = upgradePrice1.ToString();
				}
				
				upgradeButton.transform.FindChild("Price").gameObject.SetActive(true);
				
			}
		}
		
		UpdateWulinIcon();
	}
	
	/// <summary>
	/// Fills the pet upgrade panel for petId. With bCreate true a new panel is instantiated; with
	/// false the existing petUpgradePanel is refreshed, which the purchase paths do after a level
	/// change. All widget fields and click handlers are reassigned each time. At the end it stores
	/// the price, currency and pet id that the upgrade and max buttons act on.
	/// </summary>
	public void UpdatePetUpgradePanel(int petId, bool bCreate = true)
	{
		if(bCreate)
		{
			petUpgradePanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Mainscene/Pet Upgrade Panel") as GameObject);
		}
		petUpgradeName = petUpgradePanel.transform.FindChild("Content/Name");
		petUpgradeClass = petUpgradePanel.transform.FindChild("Content/Class");
		
		petUpgradeLevelProgressBar = petUpgradePanel.transform.FindChild("Content/Level Progress Bar");
		petUpgradeLowLevel = petUpgradePanel.transform.FindChild("Content/Low Level Text");
		petUpgradeHighLevel = petUpgradePanel.transform.FindChild("Content/High Level Text");
		
		petUpgradeSkillProgressBar = petUpgradePanel.transform.FindChild("Content/Skill Progress Bar");
		petUpgradeLowSkill = petUpgradePanel.transform.FindChild("Content/High Skill Text");
		petUpgradeHighSkill = petUpgradePanel.transform.FindChild("Content/Low Skill Text");
		petUpgradeSkillDesp = petUpgradePanel.transform.FindChild("Content/Skill Desp");
		
		petUpgradeCost = petUpgradePanel.transform.FindChild("Content/Skill Cost");

		petUpgradeButton = petUpgradePanel.transform.FindChild("Content/Upgrade Button");
		UIEventListener.Get(petUpgradeButton.gameObject).onClick = OnPetUpgradePanelConfirmClick;
		
		petUpgradeMaxButton = petUpgradePanel.transform.FindChild("Content/Max Button");
		UIEventListener.Get(petUpgradeMaxButton.gameObject).onClick = OnPetUpgradeMaxBtnClick;
		
		petUpgradeCloseButton = petUpgradePanel.transform.FindChild("BackBtn");
		UIEventListener.Get(petUpgradeCloseButton.gameObject).onClick = OnPetUpgradePanelCloseClick;
		
		petUpgradeMaxStamp = petUpgradePanel.transform.FindChild("Content/Max Stamp");
		petUpgradeUseBtn = petUpgradePanel.transform.FindChild("Content/Use Button");
		// The use button closes the panel the same way the back button does.
		UIEventListener.Get(petUpgradeUseBtn.gameObject).onClick = OnPetUpgradePanelCloseClick;
		
		petUpgradeChoujiangBtn = petUpgradePanel.transform.FindChild("Content/Choujiang Button");
		UIEventListener.Get(petUpgradeChoujiangBtn.gameObject).onClick = OnPetUpgradeChoujiangClick;
		
		petUpgradePanelBg = petUpgradePanel.transform.FindChild("bg");
		// The backdrop is turned on only when the gallery is open beneath the panel.
		if(petGalleryPanel != null && petGalleryPanel.activeSelf){
			petUpgradePanelBg.gameObject.SetActive(true);
		}
		
		PetAttribute pet = PlayerConfig.GetPet(petId);
		string petgo_path = "Content/" + pet.imagename;
		
		// Buttons by state: a locked pet offers only the draw button, a pet at max level shows the
		// use button and max stamp, and any other pet shows upgrade and buy-max.
		if(pet.isLocked)
		{
			petUpgradeButton.gameObject.SetActive(false);
			petUpgradeMaxButton.gameObject.SetActive(false);
			petUpgradeUseBtn.gameObject.SetActive(false);
			petUpgradeMaxStamp.gameObject.SetActive(false);
			petUpgradeChoujiangBtn.gameObject.SetActive(true);
		}
		else if(pet.level >= pet.maxLevel)
		{
			petUpgradeButton.gameObject.SetActive(false);
			petUpgradeMaxButton.gameObject.SetActive(false);
			petUpgradeUseBtn.gameObject.SetActive(true);
			petUpgradeMaxStamp.gameObject.SetActive(true);
		}
		else
		{
			petUpgradeButton.gameObject.SetActive(true);
			petUpgradeMaxButton.gameObject.SetActive(true);
			petUpgradeUseBtn.gameObject.SetActive(false);
			petUpgradeMaxStamp.gameObject.SetActive(false);
		}
		
		// Every pet model under Content is hidden, then only this pet's model is shown. Each pet
		// in PlayerConfig.pets needs a child named after its imagename; otherwise FindChild
		// returns null and this line throws.
		foreach(PetAttribute child in PlayerConfig.pets)
		{
			string child_path = "Content/" + child.imagename;
			
			petUpgradePanel.transform.FindChild(child_path).gameObject.SetActive(false);
		}		
		
		petUpgradePanel.transform.FindChild(petgo_path).gameObject.SetActive(true);
		
		petUpgradeName.GetComponent<UILabel>().text = pet.displayName;
		// The class sprite follows the first letter found, checked in the order a, b, c, s. A
		// string with none of them keeps the prefab's sprite.
		if(pet.classStr.Contains("a")){
			petUpgradeClass.GetComponent<UISprite>().spriteName = "chongwu_class_a";
		}else if(pet.classStr.Contains("b")){
			petUpgradeClass.GetComponent<UISprite>().spriteName = "chongwu_class_b";
		}else if(pet.classStr.Contains("c")){
			petUpgradeClass.GetComponent<UISprite>().spriteName = "chongwu_class_c";
		}else if(pet.classStr.Contains("s")){
			petUpgradeClass.GetComponent<UISprite>().spriteName = "chongwu_class_s";
		}
	
		petUpgradeLowLevel.GetComponent<UILabel>().text = "Lv." + pet.level;
		// The next-level label stays at maxLevel once the pet is maxed, so level 10 of 10 shows
		// Lv.10 on both sides.
		if(pet.level < pet.maxLevel){
			petUpgradeHighLevel.GetComponent<UILabel>().text = "Lv." + (pet.level + 1);
		}else{
			petUpgradeHighLevel.GetComponent<UILabel>().text = "Lv." + (pet.maxLevel);
		}
		petUpgradeLevelProgressBar.GetComponent<UISlider>().value = (float)pet.level / (float)pet.maxLevel;
		
		float curskill = 0;
		float nextskill = 0;	
		float maxskill = pet.maxbuf;
		
		// Current and next buff values come from the fields matching bufType. An unmatched type
		// leaves both at 0 and the bar empty.
		if(pet.bufType == PetBufType.LOLIPOPBUF)
		{
			curskill = pet.curLolipopbuf;
			nextskill = pet.nextLolipopbuf;
		}else if(pet.bufType == PetBufType.SCOREBUF) {
			curskill = pet.curScorebuf;
			nextskill = pet.nextScorebuf;
		}else if(pet.bufType == PetBufType.ENERGYBUF) {
			curskill = pet.curEnergyBuf;
			nextskill = pet.nextEnergyBuf;
		}else if(pet.bufType == PetBufType.EXTRAGETBUF) {
			curskill = pet.curExtraGem;
			nextskill = pet.nextExtrGem;
		}
		else if(pet.bufType == PetBufType.DAILYLOGIN_LOLIPOP_BUF) {
			curskill = pet.curDailyLoginLolipop;
			nextskill = pet.nextDailyLoginLolipop;
		}
		else if(pet.bufType == PetBufType.DAILYLOGIN_BUF) {
			curskill = pet.curDailyLoginBuf;
			nextskill = pet.nextDailyLoginBuf;
		}
		else if(pet.bufType == PetBufType.ENERGY_SLOW_BUF) {
			curskill = pet.curSlowEnergy;
			nextskill = pet.nextSlowEnergy;
		}
		else if(pet.bufType == PetBufType.GOLDEGG_BUF) {
			curskill = pet.curDailyLoginEgg;
			nextskill = pet.nextDailyLognEgg;
		}
		else if(pet.bufType == PetBufType.XUEPING_BUF) {
			curskill = pet.curXuepingBuf;
			nextskill = pet.nextXuepingBuf;
		}
		
		petUpgradeLowSkill.GetComponent<UILabel>().text = (nextskill * 100) + "%";
		petUpgradeHighSkill.GetComponent<UILabel>().text = (curskill * 100) + "%";
		petUpgradeSkillProgressBar.GetComponent<UISlider>().value = curskill / maxskill;
			
		string skillStr = (100 * curskill) + "%";
		petUpgradeSkillDesp.GetComponent<UILabel>().text = ( "技能描述：" + pet.bufDesp +" "+ skillStr);
		
		petUpgradeCost.GetComponent<UILabel>().text = ("升级花费：" + pet.upgradPrice);
		
		// At max level the upgrade button is disabled, gets the max sprite and hides its price.
		// Otherwise its sprite and price follow the upgrade currency.
		if(pet.level >= (pet.maxLevel))
		{
			petUpgradeButton.GetComponent<UIButton>().normalSprite = "upgrade_pet_max";
			petUpgradeButton.GetComponent<UIButton>().enabled = false;
			petUpgradeButton.GetComponent<UISprite>().spriteName = "upgrade_pet_max";
			
			petUpgradeButton.transform.FindChild("Price").gameObject.SetActive(false);
			
		}else{
			petUpgradeButton.GetComponent<UIButton>().enabled = true;
			if(pet.upgradePriceType==ConsumeType.LOLIPOP)
			{
				petUpgradeButton.GetComponent<UIButton>().normalSprite = "upgrade_pet_lolipop";
				petUpgradeButton.GetComponent<UISprite>().spriteName = "upgrade_pet_lolipop";
				petUpgradeButton.transform.FindChild("Price").GetComponent<UILabel>().text = pet.upgradPrice.ToString();
				
			}
			else if(pet.upgradePriceType==ConsumeType.GOLDEGG)
			{
				petUpgradeButton.GetComponent<UIButton>().normalSprite = "upgrade_pet_gold";
				petUpgradeButton.GetComponent<UISprite>().spriteName = "upgrade_cha_gold";
				petUpgradeButton.transform.FindChild("Price").GetComponent<UILabel>().text = pet.upgradPrice.ToString();
			}
			
			petUpgradeButton.transform.FindChild("Price").gameObject.SetActive(true);
			
		}
		
		iCurrentConsumeType = pet.upgradePriceType;
		iCurrentConsume = pet.upgradPrice;
		
		iCurrentUpgradePetId = petId;
	}
	
	/// <summary>
	/// Upgrade button on the main panel. It first flips to the character panel if another panel is
	/// shown. It then charges the price of the character's current level in that level's currency,
	/// upgrades to the next level, saves and redraws. A short balance opens the resource pack
	/// instead, with nothing charged.
	/// </summary>
	public void OnCharacterUpgradeButtonClick()
	{
		OnJueseBtnClick();
		
		SoundManager.PlaySfxClickButton();
		
		CharacterAttribute curCharacter = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		// The attribute for the current level carries the price of the step to the next level.
		CharacterAttribute nextCharacterAttrib = PlayerConfig.GetCharacterAttribute(curCharacter.id, curCharacter.curLevel );
		
		//checkout currency type and available number before update
		int upgradePriceType = nextCharacterAttrib.upgradePriceType;
		int upgradePrice = nextCharacterAttrib.upgradPrice;
		
		bool bCanUpgrade = true;
		if(upgradePriceType == ConsumeType.LOLIPOP){
			
			if(upgradePrice > GameData.LolipopNum){
				bCanUpgrade = false;
			}
		}
		else if(upgradePriceType == ConsumeType.GOLDEGG)
		{
			if(upgradePrice > GameData.GoldEggNum){
				bCanUpgrade = false;
			}
		}
		
		if(bCanUpgrade)
		{
			if(upgradePriceType == ConsumeType.LOLIPOP)
			{
				GameData.LolipopNum -= upgradePrice;
				TDGAUtils.GetInstance().OnPurchase("character upgrade",1,upgradePrice/50d);
				LogClientConnect.GetInstance().LogBuy(2,nextCharacterAttrib.id);
				
				AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
				acha.currentCount += upgradePrice;
				acha.SaveAttribute();
				
				DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_LOLIPOP);
				if(dta != null){
					dta.currentCount += upgradePrice;
					dta.SaveAttribute();
				}
				
				UpdateAchievementPanel(false);
						
			}
			else if(upgradePriceType == ConsumeType.GOLDEGG)
			{
				GameData.GoldEggNum -= upgradePrice;
				TDGAUtils.GetInstance().OnPurchase("character upgrade",1,upgradePrice);
				LogClientConnect.GetInstance().LogBuy(2,nextCharacterAttrib.id);
			}
			
			// Example: a character at level 3 pays the level-3 price and is raised to level 4.
			PlayerConfig.UpgradeCharacter(nextCharacterAttrib.id, nextCharacterAttrib.curLevel + 1);
			
			PlayerConfig.SavePlayerConfig();
			UpdateJuesePanel();
			UpdateTopPropLabel();
		}
		else
		{
			StartCoroutine(ShowResLibao(0.1f));
		}
	}
	
	
	/// <summary>
	/// Unlock button. It flips to the character panel, then either starts a real-money payment
	/// (characters 1 and 4, suffixes 106 and 107, handled in OnPaySuccess) or opens the unlock
	/// popup with the price in eggs or lolipops. The popup opens whatever the balance;
	/// OnCharacterUpgradeConfirmClick checks it on confirm.
	/// </summary>
	public void OnCharacterUnlockBtnClick()
	{
		OnJueseBtnClick();
		
		SoundManager.PlaySfxClickButton();
		
		CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		
		bool bCanUnlock = true;
		
		if(character.ownPriceType == ConsumeType.GOLDEGG)
		{
			if(character.ownPrice > GameData.GoldEggNum )
			{
				bCanUnlock = false;
			}
		}else if(character.ownPriceType == ConsumeType.LOLIPOP)
		{
			if(character.ownPrice > GameData.LolipopNum){
				bCanUnlock = false;
			}
		}else if(character.ownPriceType == ConsumeType.RMB){
			string success = "GameGUI|OnPaySuccess|";
			if(GameState.iCurrentCharacter == 1){
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.FeiFei, success + "106", string.Empty);				
			}else if(GameState.iCurrentCharacter == 4){
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.CRQ, success + "107", string.Empty);	
			}
			return;
		}
		
		UpdateCharacterUpgradePanel(character.ownPriceType, character.ownPrice, true);
		
		bPopupIsUnLock = true;
		
		StartCoroutine(ShowCharacterUpgradePanel());
	}
	
	/// <summary>
	/// Real-money max upgrade for the character on screen; OnPaySuccess handles suffix 111.
	/// </summary>
	public void OnCharacterUpgradeMaxBtnClick()
	{
		SoundManager.PlaySfxClickButton();		
		string success = "GameGUI|OnPaySuccess|";
		AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.MaxUpgrade, success + "111", string.Empty);
	}
	
	/// <summary>
	/// Fills the shared popup with a title, a price text and a currency icon, and stores the price
	/// and currency for the confirm button. Text and icon are placed as one row. Example: a label
	/// width of 200 and an icon width of 40 give a row of 250, the label centre at -15 and the icon
	/// centre at 115, leaving 10 units between them. For real money the icon is hidden and its
	/// width is left out of the row.
	/// </summary>
	void UpdateCharacterUpgradePanel(int upgradePriceType, int upgradePrice, bool bunLock = false)
	{
		Transform titleName = upgradePopupContent.transform.FindChild("titleName");
		string spriteName = null;
		if(bunLock){
			spriteName = "upgrade_popup_title_unlock";
		}else{
			spriteName = "upgrade_popup_title_shengji";
		}
		titleName.GetComponent<UISprite>().spriteName = spriteName;
		
		
		//take care of title
		int width = titleName.GetComponent<UISprite>().GetAtlasSprite().width;
		int heigh = titleName.GetComponent<UISprite>().GetAtlasSprite().height;
		width = (int)(width * 1.5f);
		heigh = (int)(heigh * 1.5f);
		titleName.GetComponent<UISprite>().SetDimensions(width, heigh);
		
		Transform labelText = upgradePopupContent.transform.FindChild("Label");
		if(bunLock){
			labelText.GetComponent<UILabel>().text = "本次解锁将花费" + upgradePrice;
		}else{
			labelText.GetComponent<UILabel>().text = "本次升级将花费" + upgradePrice;
		}
		
		Vector2 labelSize = labelText.GetComponent<UILabel>().localSize;
		
		Transform icon = upgradePopupContent.transform.FindChild("Unit");
		if(upgradePriceType == ConsumeType.GOLDEGG)
		{
			labelText.GetComponent<UILabel>().text += "X";
			icon.GetComponent<UISprite>().spriteName = "upgrade_goldegg";
			iCurrentConsumeType = upgradePriceType;
		}
		else if(upgradePriceType == ConsumeType.LOLIPOP)
		{
			labelText.GetComponent<UILabel>().text += "X";
			icon.GetComponent<UISprite>().spriteName = "upgrade_lolipop";
			iCurrentConsumeType = upgradePriceType;
		}else if(upgradePriceType == ConsumeType.RMB)
		{
			labelText.GetComponent<UILabel>().text += "元";
			icon.gameObject.SetActive(false);
			iCurrentConsumeType = upgradePriceType;
		}
		
		iCurrentConsume = upgradePrice;
		
		int iconWidth = icon.GetComponent<UISprite>().GetAtlasSprite().width;
		int iconHeigh = icon.GetComponent<UISprite>().GetAtlasSprite().height;
		icon.GetComponent<UISprite>().SetDimensions(iconWidth, iconHeigh);
		
		//icon location adjust
		int totalNumPicWidth = (int)(labelSize.x + 10 + iconWidth);
		if(upgradePriceType == ConsumeType.RMB){
			totalNumPicWidth -= iconWidth;
		}
		Vector3 labelOriginalPos = labelText.transform.localPosition;
		// -totalNumPicWidth/2 is integer division, so an odd width rounds toward zero; 251 gives
		// -125.
		labelOriginalPos.x = -totalNumPicWidth/2 + labelSize.x/2 + 10;
		
		labelText.transform.localPosition = labelOriginalPos;
		
		Vector3 originalPos = icon.transform.localPosition;
		originalPos.x = labelOriginalPos.x + labelSize.x/2 + 10 + iconWidth/2;
		
		icon.transform.localPosition = originalPos;
	}
	
	/// <summary>
	/// Shows the popup after 0.05 s and slides its content to the origin after a further 0.2 s
	/// delay.
	/// </summary>
	IEnumerator ShowCharacterUpgradePanel()
	{
		yield return new WaitForSeconds(0.05f);
		
		ShowHideBlurBg(true);		
		upgradePopup.SetActive(true);
		
		TweenParms param2 = new TweenParms();
		param2.Prop("localPosition",new Vector3(0,0,0),false).Ease(EaseType.EaseOutBack).Delay(0.2f).UpdateType(UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(upgradePopupContent.transform, 0.3f, param2);
	}
	
	/// <summary>
	/// Confirm button of the shared popup. It hides the popup, then charges iCurrentConsume in the
	/// stored currency and either unlocks or upgrades the current character depending on
	/// bPopupIsUnLock, saving and redrawing. A short balance opens the resource pack and returns
	/// before anything changes. Lolipop spending also advances the consumption achievement and
	/// daily task; real money changes nothing here.
	/// </summary>
	public void OnCharacterUpgradeConfirmClick()
	{
		SoundManager.PlaySfxClickButton();
		
		DismissUpgradePopup();
		
		if(iCurrentConsumeType == ConsumeType.LOLIPOP)
		{
			if(GameData.LolipopNum < iCurrentConsume)
			{
				StartCoroutine(ShowResLibao(0.1f));
				return;
			}
			
			GameData.LolipopNum -= iCurrentConsume;
			LogClientConnect.GetInstance().LogBuy(1,GameState.iCurrentCharacter);
			TDGAUtils.GetInstance().OnPurchase("character upgrade",1,iCurrentConsume/50d);
			
			if(!bPopupIsUnLock){
				CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
				PlayerConfig.UpgradeCharacter(character.id, character.curLevel + 1);
				UpdateJuesePanel();
				PlayerConfig.SavePlayerConfig();
			}else{
				CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
				PlayerConfig.UnlockCharacter(character.id);
				UpdateJuesePanel();
				PlayerConfig.SavePlayerConfig();
			}
			
			AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
			acha.currentCount += iCurrentConsume;
			acha.SaveAttribute();
			
			DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_LOLIPOP);
			if(dta != null){
				dta.currentCount += iCurrentConsume;
				dta.SaveAttribute();
			}
			
			UpdateAchievementPanel(false);
		}else if(iCurrentConsumeType == ConsumeType.GOLDEGG)
		{
			if(GameData.GoldEggNum < iCurrentConsume){
				
				StartCoroutine(ShowResLibao(0.1f));
				return;
			}
			
			GameData.GoldEggNum -= iCurrentConsume;
			LogClientConnect.GetInstance().LogBuy(1,GameState.iCurrentCharacter);
			TDGAUtils.GetInstance().OnPurchase("character upgrade",1,iCurrentConsume/50d);
			
			if(!bPopupIsUnLock){
				CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
				
				PlayerConfig.UpgradeCharacter(character.id, character.curLevel + 1);
				
				UpdateJuesePanel();
				PlayerConfig.SavePlayerConfig();
			}else{
				CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
				
				PlayerConfig.UnlockCharacter(character.id);
				
				UpdateJuesePanel();
				PlayerConfig.SavePlayerConfig();
			}
		}else if(iCurrentConsumeType == ConsumeType.RMB)
		{
		}
		
		shopPanelLolipop.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		shopPanelGoldegg.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
	}
	
	/// <summary>
	/// Refreshes the lolipop and egg labels on the shop and main panels. Energy labels are left to
	/// UpdateEnergy and the purchase paths.
	/// </summary>
	public void UpdateTopPropLabel()
	{
		shopPanelLolipop.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		shopPanelGoldegg.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
	}
	
	public void OnCharacterUpgradeCancelClick()
	{
		SoundManager.PlaySfxClickButton();
		
		DismissUpgradePopup();
	}
	
	/// <summary>
	/// Opens the pet gallery over everything. It hides the menu views, instantiates the gallery
	/// with a back handler, removes an open gacha panel and restores music volume to 0.66.
	/// </summary>
	public void OnPetPanelGalleryButtonClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		
		mainPanel.SetActive(false);
		lastPanel.SetActive(false);
		currentPanel.SetActive(false);
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		
		petGalleryPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Mainscene/Pet Gallery Panel") as GameObject);
		petGalleryPanel.GetComponent<PetGalleryPanel>().SetMianscene( this );
		
		GameObject backButton = petGalleryPanel.transform.FindChild("Back Button").gameObject;
		UIEventListener.Get(backButton).onClick = OnPetGalleryBackButtonClick;
		
		if(gachaPanel != null && gachaPanel.activeSelf){
			gachaPanel.SetActive(false);
			Destroy(gachaPanel);
		}
		
		SoundManager.SetMusicVolume(0.66f);
	}
	
	/// <summary>
	/// Leaves the gallery for the pet panel view. A panel flipped away by SwitchPanels stays at 180
	/// degrees, so its rotation is reset here. Both panel ids become PET_PANEL, so the pet sidebar
	/// button counts as already selected.
	/// </summary>
	public void OnPetGalleryBackButtonClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		
		Destroy(petGalleryPanel);
		
		shopPanel.SetActive(false);
		mainPanel.SetActive(true);
		mainSideBar.SetActive(true);
		juesePanel.SetActive(false);
		characterArray[GameState.iCurrentCharacter].SetActive(true);		
		petPanel.SetActive(true);		
		achievementsPanel.SetActive(false);
		settingPanel.SetActive(false);
		settingSideBar.SetActive(false);
		shopPanel.SetActive(false);		
		petPanel.transform.localEulerAngles = new Vector3 (0,0,0);

		iCurrentPanelId = PET_PANEL;
		iLastPanelId = PET_PANEL;
	}
		
	/// <summary>
	/// Confirm for the popup kinds built from GameData tables. The character kind raises
	/// GameData.characterOwned for the current character, and the item kind raises its entry in
	/// iCurrentBianshenLevels. Both then charge iCurrentConsume in the CONSUMETYPE_ currency,
	/// except that a lolipop balance below it opens the resource pack. The not-enough kind slides
	/// the popup away and opens the shop.
	/// </summary>
	public void OnUpgradeConfirmButtonClick()
	{
		if(iPopupId == POPUP_CHARACTER)
		{
			GameData.characterOwned[GameState.iCurrentCharacter]++;
			UpdateJuesePanel();
			
			DismissUpgradePopup();
			
			if(iCurrentConsumeType == CONSUMETYPE_LOLIPOP)
			{
				if(GameData.LolipopNum < iCurrentConsume)
				{
					StartCoroutine(ShowResLibao(0.1f));
				}
				else
				{
					GameData.LolipopNum -= iCurrentConsume;
				}
			}
			else if(iCurrentConsumeType == CONSUMETYPE_EGG)
			{
				GameData.GoldEggNum -= iCurrentConsume;
			}
						
			shopPanelLolipop.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
			shopPanelGoldegg.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
			mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
			mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		}
		else if(iPopupId == POPUP_DAOJU)
		{
			GameData.iCurrentBianshenLevels[iCurrentDaojuId]++;
			DismissUpgradePopup();
			
			if(iCurrentConsumeType == CONSUMETYPE_LOLIPOP)
			{
				if(GameData.LolipopNum < iCurrentConsume)
				{
					StartCoroutine(ShowResLibao(0.1f));
				}
				else
				{
					GameData.LolipopNum -= iCurrentConsume;
				}
			}else if(iCurrentConsumeType == CONSUMETYPE_EGG)
			{
				GameData.GoldEggNum -= iCurrentConsume;
			}
			
			shopPanelLolipop.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
			shopPanelGoldegg.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
			mainPanelLolipop.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
			mainPanelGoldegg.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		}else if(iPopupId == POPOP_NOTENOUGH)
		{
			DismissNotEnoughPopup(true);
		}
	}
	
	/// <summary>
	/// Cancel dismisses whichever popup kind is open (the not-enough kind without opening the shop)
	/// and saves player info.
	/// </summary>
	public void OnUpgradeCancelButtonClick()
	{
		if(iPopupId == POPUP_DAOJU || iPopupId == POPUP_CHARACTER)
		{
			DismissUpgradePopup();
		}
		else if(iPopupId == POPOP_NOTENOUGH)
		{
			DismissNotEnoughPopup(false);
		}
		
		GameData.SavePlayerInfo();
	}
	
	/// <summary>
	/// Reveals the shared popup 0.8 s after being started: the backdrop fades in with no delay, and
	/// the content slides to the origin after 0.5 s.
	/// </summary>
	IEnumerator ShowPopupEx()
	{
		yield return new WaitForSeconds(0.8f);
		
		upgradePopup.transform.Find("bg").GetComponent<TweenAlpha>().delay = 0;
		upgradePopup.transform.Find("bg").GetComponent<TweenAlpha>().PlayForward();
		
		TweenParms param2 = new TweenParms();
		param2.Prop("localPosition",new Vector3(0,0,0),false).Ease(EaseType.EaseOutBack).Delay(0.5f).UpdateType(UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(upgradePopupContent.transform, 0.3f, param2);
	}
	
	/// <summary>
	/// Slides the popup content up to y = 950 and fades the backdrop out after 0.3 s, the length of
	/// the slide. With bShop, GotoShop opens the lolipop shop 0.6 s later.
	/// </summary>
	void DismissNotEnoughPopup(bool bShop)
	{
		TweenParms param2 = new TweenParms();
		param2.Prop("localPosition",new Vector3(0,950,0),false).Ease(EaseType.EaseInBack).UpdateType(UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(upgradePopupContent.transform, 0.3f, param2);
		
		upgradePopup.transform.Find("bg").GetComponent<TweenAlpha>().delay = 0.3f;
		upgradePopup.transform.Find("bg").GetComponent<TweenAlpha>().PlayReverse();
		
		if(bShop){
			StartCoroutine(GotoShop());
		}
	}
	
	IEnumerator GotoShop()
	{
		yield return new WaitForSeconds(0.6f);		
		OnPlusLolipopClick();
	}
	
	/// <summary>
	/// Slides the popup content out and deactivates the popup only when the tween completes, so the
	/// exit animation stays visible.
	/// </summary>
	void DismissUpgradePopup()
	{
		TweenParms param2 = new TweenParms();
		param2.Prop("localPosition",new Vector3(0,950,0),false).Ease(EaseType.EaseInBack).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(DismissUpgradePopupEx);
		
		HOTween.To(upgradePopupContent.transform, 0.3f, param2);
	}
	
	void DismissUpgradePopupEx()
	{
		upgradePopup.SetActive(false);
	}
	
	/// <summary>
	/// Makes the play button pulse forever between its scale and 1.05 x 1.07, taking 0.6 s each
	/// way.
	/// </summary>
	void PlayButtonBreath()
	{
		TweenParms param = new TweenParms();
		param.Prop("localScale",new Vector3(1.05f, 1.07f, 1),false).Ease(EaseType.Linear).Loops(-1, LoopType.YoyoInverse);
		
		HOTween.To(playButton.transform, 0.6f, param);
	}
	
	/////////////////////////////////
	//PANELS ANIMATION AND CONTROL
	/////////////////////////////////
	
	/**
	 * Go to shop
	 */
	public void OnPlusIconClick(){
		
		// Opens the shop on the lolipop tab, hides the main panel, the current and last panels and
		// the character, and saves player info.
		SoundManager.PlaySfxClickButton();
		
		mainPanel.SetActive(false);
		settingSideBar.SetActive(false);
		lastPanel.SetActive(false);
		currentPanel.SetActive(false);
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		
		shopPanel.SetActive(true);
		
		
		//save player information
		GameData.SavePlayerInfo();
		
		iCurrentTab = LOLIPOP_TAB;
		UpdateTabButtons();
	}
	
	/// <summary>
	/// Same shop entry on the lolipop tab, but it also hides the character, pet and achievement
	/// panels explicitly; InitMainSceneUI and GotoShop use it.
	/// </summary>
	public void OnPlusLolipopClick()
	{
		SoundManager.PlaySfxClickButton();
		
		mainPanel.SetActive(false);
		settingSideBar.SetActive(false);
		
		juesePanel.SetActive(false);
		petPanel.SetActive(false);
		achievementsPanel.SetActive(false);
		
		lastPanel.SetActive(false);
		currentPanel.SetActive(false);
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		
		shopPanel.SetActive(true);
		
		//save player information
		GameData.SavePlayerInfo();
		
		iCurrentTab = LOLIPOP_TAB;
		UpdateTabButtons();
	}
	
	/// <summary>
	/// Instantiates a new wuling panel on each click and gives it this component.
	/// </summary>
	public void OnWulingBtnClick()
	{
		SoundManager.PlaySfxClickButton();
		wulingPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Mainscene/Wuling Panel") as GameObject);
		wulingPanel.GetComponent<WulingPanel>().SetMainScene(this);
	}
	
	/// <summary>
	/// Opens the gacha panel. It resets the draw counter, hides all menu views, instantiates the
	/// panel, wires its five buttons and lowers music to 0.3 volume. The fields it sets point into
	/// this instance until the panel is destroyed.
	/// </summary>
	public void OnGachaBtnClick()
	{
		iGachaClickCount = 0;
		
		SoundManager.PlaySfxClickButton();
		
		mainPanel.SetActive(false);
		mainSideBar.SetActive(false);
		settingSideBar.SetActive(false);
		petPanel.SetActive(false);
		achievementsPanel.SetActive(false);
		lastPanel.SetActive(false);
		currentPanel.SetActive(false);
		juesePanel.SetActive(false);
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		
		gachaPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Mainscene/Gacha Panel") as GameObject);
		gachaMachineBall = gachaPanel.transform.FindChild("ChoujiangJI/choujiang").gameObject;
		
		gachaLolipopBtn = gachaPanel.transform.FindChild("Lolipop Button").gameObject;
		UIEventListener.Get(gachaLolipopBtn).onClick = OnGachaLolipopClick;
		
		gachaEggBtn = gachaPanel.transform.FindChild("Gold Button").gameObject;
		UIEventListener.Get(gachaEggBtn).onClick = OnGachaGoldEggClick;
		
		gachaBackBtn = gachaPanel.transform.FindChild("BackBtn").gameObject;
		UIEventListener.Get(gachaBackBtn).onClick = OnGachaBackBtnClick;
		
		gachaGalleryBtn = gachaPanel.transform.FindChild("gallery btn").gameObject;
		UIEventListener.Get(gachaGalleryBtn).onClick = OnPetPanelGalleryButtonClick;
		
		gachaPetLibaoBtn = gachaPanel.transform.FindChild("libao btn").gameObject;
		UIEventListener.Get(gachaPetLibaoBtn).onClick = ShowPetLibaoPanel;
		
		SoundManager.SetMusicVolume(0.3f);
	}
	
	//抽奖后减去的 金蛋数 或 棒棒糖
	private int iGachaRequestType = 2;
	
	/// <summary>
	/// Lolipop draw. It is ignored while a draw is running and needs at least 2000 lolipops;
	/// otherwise the resource pack opens. The result is computed locally at once from the owned
	/// pets, while charging and display wait in Corotine_UpdateGachaPanel.
	/// </summary>
	public void OnGachaLolipopClick(GameObject button)
	{
		if(bInGachaProcess)
			return;
		
		ChoujiangMachine machine = gachaMachineBall.GetComponent<ChoujiangMachine>();
		if(GameData.LolipopNum >= 2000)
		{
			StartCoroutine(PlayMachine());
			
			SoundManager.PlaySfxSlotInsert();
			bInGachaProcess = true;
			machine.PlayCacha();

			//减去的 金蛋数 或 棒棒糖
			iGachaRequestType = 2;
			Gacha_Return o =  GachaConfig.Gacha(2, PlayerConfig.GetOwnedPetId());
			StartCoroutine(Corotine_UpdateGachaPanel(o));
			
			iGachaClickCount++;
		}else{
			StartCoroutine(ShowResLibao(0.1f));
		}
	}
	
	/// <summary>
	/// Plays the slot machine sound 0.3 s after the insert sound.
	/// </summary>
	IEnumerator PlayMachine(){
		yield return new WaitForSeconds(0.3f);
		SoundManager.PlaySfxSlotMachine();
	}
	
	/// <summary>
	/// Egg draw: the same flow as the lolipop draw, with a 50-egg price and request type 1.
	/// </summary>
	public void OnGachaGoldEggClick(GameObject button)
	{
		if(bInGachaProcess)
			return;
		
		ChoujiangMachine machine = gachaMachineBall.GetComponent<ChoujiangMachine>();
		
		if(GameData.GoldEggNum >= 50)
		{
			StartCoroutine(PlayMachine());
			
			SoundManager.PlaySfxSlotInsert();
			bInGachaProcess = true;
			machine.PlayCacha();
			//减去的 金蛋数 或 棒棒糖
			iGachaRequestType = 1;
			Gacha_Return o = GachaConfig.Gacha(1, PlayerConfig.GetOwnedPetId());
			StartCoroutine(Corotine_UpdateGachaPanel(o));
			
			iGachaClickCount++;
		}else{
			StartCoroutine(ShowResLibao(0.1f));
		}
	}
	
	/// <summary>
	/// Leaves the gacha panel for the character view and restores music to 0.66. A null button
	/// skips the click sound; the tip and pack dismissals call it that way.
	/// </summary>
	public void OnGachaBackBtnClick(GameObject button)
	{
		if(button != null){
			SoundManager.PlaySfxClickButton();
		}
		
		Destroy(gachaPanel);
		
		iGachaClickCount = 0;
		
		mainPanel.SetActive(true);
		mainSideBar.SetActive(true);
		juesePanel.SetActive(true);
		characterArray[GameState.iCurrentCharacter].SetActive(true);		
		
		petPanel.SetActive(false);
		
		achievementsPanel.SetActive(false);
		settingPanel.SetActive(false);
		settingSideBar.SetActive(false);
		shopPanel.SetActive(false);
		
		juesePanel.transform.localEulerAngles = new Vector3 (0,0,0);
		
		iCurrentPanelId = JUESE_PANEL;
		iLastPanelId = JUESE_PANEL;
		
		UpdateSidebar(JUESE_PANEL);
		
		SoundManager.SetMusicVolume(0.66f);
	}
	
	/// <summary>
	/// Shop entry on the gold egg tab; DismissLibaoPanel uses it after the resource pack closes.
	/// </summary>
	public void OnPlusEggClick()
	{
		Debug.Log("OnPlusEggClick");
		SoundManager.PlaySfxClickButton();
		
		mainPanel.SetActive(false);
		settingSideBar.SetActive(false);
		
		juesePanel.SetActive(false);
		petPanel.SetActive(false);
		achievementsPanel.SetActive(false);
		
		lastPanel.SetActive(false);
		currentPanel.SetActive(false);
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		
		shopPanel.SetActive(true);
		
		
		//save player information
		GameData.SavePlayerInfo();
		
		iCurrentTab = GOLDEGG_TAB;
		UpdateTabButtons();
	}
	
	/// <summary>
	/// Shop entry on the energy tab, hiding the same views as the other plus buttons.
	/// </summary>
	public void OnPlusEnergyClick()
	{
		SoundManager.PlaySfxClickButton();
		
		mainPanel.SetActive(false);
		settingSideBar.SetActive(false);
		
		juesePanel.SetActive(false);
		petPanel.SetActive(false);
		achievementsPanel.SetActive(false);
		
		lastPanel.SetActive(false);
		currentPanel.SetActive(false);
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		
		shopPanel.SetActive(true);
		
		//save player information
		GameData.SavePlayerInfo();
		
		iCurrentTab = ENERGY_TAB;
		UpdateTabButtons();
	}
	
	/// <summary>
	/// Switches to character id: swaps the visible model, sets the lock UI, redraws, saves and
	/// restarts the dialogue. The id must be a valid characterArray index.
	/// </summary>
	private void showCharacter(int id)
	{
		//hide current
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		
		GameState.iCurrentCharacter = id;
		characterArray[GameState.iCurrentCharacter].SetActive(true);
					
		CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		if(character.isLocked){
			characterLockIcon.gameObject.SetActive(true);
			unlockButton.gameObject.SetActive(true);	
		}else{
			characterLockIcon.gameObject.SetActive(false);
			unlockButton.gameObject.SetActive(false);
		}
		
		UpdateJuesePanel();
		GameData.SavePlayerInfo();
		
		InitDialogue();
	}
	
	/// <summary>
	/// Steps to the previous character, wrapping below 0 to the last index. That index is
	/// characterArray.Length - 1 when bXMEanble is set and 4 otherwise, giving five characters 0 to
	/// 4. Without bXMEanble, stepping back from 0 shows character 4.
	/// </summary>
	public void OnLeftArrowClick()
	{
		SoundManager.PlaySfxClickButton();
		
		//hide current
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		
		GameState.iCurrentCharacter--;
		
		if(GameData.bXMEanble){
			if(GameState.iCurrentCharacter < 0)
			{
				GameState.iCurrentCharacter = (characterArray.Length - 1);
			}
		}else{
			if(GameState.iCurrentCharacter < 0)
			{
				GameState.iCurrentCharacter = 4;
			}
		}
		
		characterArray[GameState.iCurrentCharacter].SetActive(true);
		
		CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		if(character.isLocked)
		{
			characterLockIcon.gameObject.SetActive(true);
			unlockButton.gameObject.SetActive(true);
			
			// Landing on locked character 4 opens its pack at once (ShowSuperLibao maps 4 to the
			// ZHUANGB pack) and sets bShowSuperFromCrq.
			if(GameState.iCurrentCharacter == 4 && character.isLocked){
				bShowSuperFromCrq = true;
				StartCoroutine(ShowSuperLibao(4, 0f));
			}
		}
		else
		{
			characterLockIcon.gameObject.SetActive(false);
			unlockButton.gameObject.SetActive(false);
		}
		
		
		
		UpdateJuesePanel();
		GameData.SavePlayerInfo();
		
		InitDialogue();
	}
	
	/// <summary>
	/// Steps to the next character, wrapping past the last index to 0 with the same two bounds as
	/// the left arrow.
	/// </summary>
	public void OnRightArrowClick()
	{
		SoundManager.PlaySfxClickButton();
		
		characterArray[GameState.iCurrentCharacter].SetActive(false);
		
		GameState.iCurrentCharacter++;
		
		if(GameData.bXMEanble){
			if(GameState.iCurrentCharacter > (characterArray.Length-1))
			{
				GameState.iCurrentCharacter = 0;
			}
		}else{
			if(GameState.iCurrentCharacter > 4)
			{
				GameState.iCurrentCharacter = 0;
			}
		}
		
		characterArray[GameState.iCurrentCharacter].SetActive(true);
		
		CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		if(character.isLocked)
		{
			characterLockIcon.gameObject.SetActive(true);
			unlockButton.gameObject.SetActive(true);
			
			if(GameState.iCurrentCharacter == 4 && character.isLocked){
				bShowSuperFromCrq = true;
				StartCoroutine(ShowSuperLibao(4, 0f));
			}
		}
		else
		{
			characterLockIcon.gameObject.SetActive(false);
			unlockButton.gameObject.SetActive(false);
			
		}
		
		UpdateJuesePanel();
		GameData.SavePlayerInfo();
		
		InitDialogue();
	}
	
	/// <summary>
	/// Plays the current character's dialogue, stopping the previous clip first. Nothing plays
	/// while the gacha panel is open. With bXMEanble, characters 0 to 3 share one clip and 4 has
	/// none; otherwise each of 0 to 4 has its own.
	/// </summary>
	private void PlayDialogue()
	{
		if(gachaPanel != null && gachaPanel.activeSelf){
			return;
		}
		
		if(dialogueAudioId != null && dialogueAudioId != string.Empty){
			AudioController.Stop(dialogueAudioId);
		}
		
		if(GameData.bXMEanble){
			if(GameState.iCurrentCharacter == 0 || GameState.iCurrentCharacter == 1 || GameState.iCurrentCharacter == 2 || GameState.iCurrentCharacter == 3){
				dialogueAudioId = SoundManager.PlaySfxDialoguePanda();
			}
		}else{
			if(GameState.iCurrentCharacter == 0){
				dialogueAudioId = SoundManager.PlaySfxDialogueZZX();
			}else if(GameState.iCurrentCharacter == 1)
			{
				dialogueAudioId = SoundManager.PlaySfxDialogueFeifei();
			}else if(GameState.iCurrentCharacter == 2)
			{
				dialogueAudioId = SoundManager.PlaySfxDialogueBobe();
			}else if(GameState.iCurrentCharacter == 3)
			{
				dialogueAudioId = SoundManager.PlaySfxDialogueXDD();
			}else if(GameState.iCurrentCharacter == 4)
			{
				dialogueAudioId = SoundManager.PlaySfxDialogueCRQ();
			}
		}
		
	}
	
	/// <summary>
	/// Plays the dialogue now and then every 8 s. The first call creates a looping timer whose
	/// ticks call PlayDialogue; later calls restart the existing timer.
	/// </summary>
	private void InitDialogue(){
		PlayDialogue();
		if(playDialogureTimer != null){
			playDialogureTimer.Restart();
		}
		else
		{
			playDialogureTimer = TimerManager.GetInstance().CreateTimer(8f,TimerType.Loop, -1);
			playDialogureTimer.Tick += this.PlayDialogue;
			playDialogureTimer.Start();
		}
	}
	
	//Shop
	public void OnShopLolipopTabClick()
	{
		// Shop tab buttons set iCurrentTab and let UpdateTabButtons redraw the tabs and tables.
		SoundManager.PlaySfxClickButton();
		
		iCurrentTab = LOLIPOP_TAB;
		UpdateTabButtons();
	}
	
	public void OnShopGoldeggTabClick()
	{
		SoundManager.PlaySfxClickButton();
		
		iCurrentTab = GOLDEGG_TAB;
		UpdateTabButtons();
	}
	
	public void OnShopEnergyTabClick()
	{
		SoundManager.PlaySfxClickButton();
		
		iCurrentTab = ENERGY_TAB;
		UpdateTabButtons();
	}
	
	/// <summary>
	/// Closes the shop and is the common return path from other overlays. It goes back to the
	/// character view with the main sidebar, resets the character panel's rotation, marks it as
	/// both current and last panel, updates the sidebar and saves player info.
	/// </summary>
	public void OnShopBackBtnClick()
	{
		SoundManager.PlaySfxClickButton();
		
		shopPanel.SetActive(false);
		
		//UI
		mainPanel.SetActive(true);
		
		mainSideBar.SetActive(true);
		
		juesePanel.SetActive(true);
		characterArray[GameState.iCurrentCharacter].SetActive(true);
		
		petPanel.SetActive(false);
		achievementsPanel.SetActive(false);
		settingPanel.SetActive(false);
		settingSideBar.SetActive(false);
		shopPanel.SetActive(false);
		
		juesePanel.transform.localEulerAngles = new Vector3 (0,0,0);
		
		iCurrentPanelId = JUESE_PANEL;
		iLastPanelId = JUESE_PANEL;
		
		UpdateSidebar(JUESE_PANEL);
		
		//save player information
		GameData.SavePlayerInfo();
	}	
	
	/// <summary>
	/// Sidebar handlers ignore clicks during a flip and clicks on the panel already shown;
	/// otherwise they set the target id and flip. The rank handler does not call UpdateSidebar,
	/// which has no rank case.
	/// </summary>
	public void OnRankBtnClick()
	{
		if(!bInTransition)
		{
			if(iLastPanelId != RANK_PANEL)
			{
				SoundManager.PlaySfxClickButton();
				
				mainSideBar.SetActive(true);
				settingSideBar.SetActive(false);
				iCurrentPanelId = RANK_PANEL;
				SwitchPanels();
			}
		}

	}
	
	public void OnDaojuBtnClick()
	{	
		if(!bInTransition)
		{
			if(iLastPanelId != PET_PANEL)
			{
				SoundManager.PlaySfxClickButton();
				
				mainSideBar.SetActive(true);
				settingSideBar.SetActive(false);
				iCurrentPanelId = PET_PANEL;
				SwitchPanels();
				UpdateSidebar(PET_PANEL);
			}
		}
	}
	
	public void OnJueseBtnClick()
	{
		if(!bInTransition)
		{
			if(iLastPanelId != JUESE_PANEL)
			{
				SoundManager.PlaySfxClickButton();
				
				mainSideBar.SetActive(true);
				settingSideBar.SetActive(false);
				iCurrentPanelId = JUESE_PANEL;
				SwitchPanels();
				UpdateSidebar(JUESE_PANEL);
			}
		}
	}
	
	public void OnAchievementsBtnClick()
	{
		if(!bInTransition)
		{
			if(iLastPanelId != ACHIEVE_PANEL)
			{
				SoundManager.PlaySfxClickButton();
				
				mainSideBar.SetActive(true);
				settingSideBar.SetActive(false);
				iCurrentPanelId = ACHIEVE_PANEL;
				SwitchPanels();
				UpdateSidebar(ACHIEVE_PANEL);
			}
		}
	}
	
	/// <summary>
	/// The setting panel swaps the main sidebar for the setting sidebar and opens on the settings
	/// tab. Its content is set before the flip, so it is ready when the panel turns in.
	/// </summary>
	public void OnSettingBtnClick()
	{
		if(!bInTransition)
		{
			if(iLastPanelId != SETTING_PANEL)
			{
				SoundManager.PlaySfxClickButton();
				
				mainSideBar.SetActive(false);
				settingSideBar.SetActive(true);
				iCurrentPanelId = SETTING_PANEL;
				
				iCurrentSettingTab = SETTING_TAB_SETTING;
				
				UpdateSettingPanel();

				SwitchPanels();
			}
		}
	}
	
	/// <summary>
	/// Marks the sidebar button for panel as selected (disabled, "_p" sprite) and the others as
	/// selectable ("_n" sprite). Only the character, pet and achievement ids are handled; other ids
	/// leave the sidebar unchanged.
	/// </summary>
	void UpdateSidebar(int panel)
	{
		if(panel == JUESE_PANEL)
		{
			sidebar_juese.GetComponent<UIButton>().enabled = false;
			sidebar_juese.GetComponent<UISprite>().spriteName = "sidebar_juese_p";
			
			sidebar_pet.GetComponent<UIButton>().enabled = true;
			sidebar_pet.GetComponent<UISprite>().spriteName = "sidebar_pet_n";
			
			sidebar_achievement.GetComponent<UIButton>().enabled = true;
			sidebar_achievement.GetComponent<UISprite>().spriteName = "sidebar_chengjiu_n";
			
			sidebar_shop.GetComponent<UIButton>().enabled = true;
			sidebar_shop.GetComponent<UISprite>().spriteName = "sidebar_shop_n";
			
			sidebar_setting.GetComponent<UIButton>().enabled = true;
			sidebar_setting.GetComponent<UISprite>().spriteName = "setting_side_setting_n";
		}else if(panel == PET_PANEL)
		{
			sidebar_juese.GetComponent<UIButton>().enabled = true;
			sidebar_juese.GetComponent<UISprite>().spriteName = "sidebar_juese_n";
			
			sidebar_pet.GetComponent<UIButton>().enabled = false;
			sidebar_pet.GetComponent<UISprite>().spriteName = "sidebar_pet_p";
			
			sidebar_achievement.GetComponent<UIButton>().enabled = true;
			sidebar_achievement.GetComponent<UISprite>().spriteName = "sidebar_chengjiu_n";
			
			sidebar_shop.GetComponent<UIButton>().enabled = true;
			sidebar_shop.GetComponent<UISprite>().spriteName = "sidebar_shop_n";
			
			sidebar_setting.GetComponent<UIButton>().enabled = true;
			sidebar_setting.GetComponent<UISprite>().spriteName = "setting_side_setting_n";
		}else if(panel == ACHIEVE_PANEL)
		{
			sidebar_juese.GetComponent<UIButton>().enabled = true;
			sidebar_juese.GetComponent<UISprite>().spriteName = "sidebar_juese_n";
			
			sidebar_pet.GetComponent<UIButton>().enabled = true;
			sidebar_pet.GetComponent<UISprite>().spriteName = "sidebar_pet_n";
			
			sidebar_achievement.GetComponent<UIButton>().enabled = false;
			sidebar_achievement.GetComponent<UISprite>().spriteName = "sidebar_chengjiu_p";
			
			sidebar_shop.GetComponent<UIButton>().enabled = true;
			sidebar_shop.GetComponent<UISprite>().spriteName = "sidebar_shop_n";
			
			sidebar_setting.GetComponent<UIButton>().enabled = true;
			sidebar_setting.GetComponent<UISprite>().spriteName = "setting_side_setting_n";
		}
	}
	
	/// <summary>
	/// Flips from the last panel to the current one in 0.5 s. The old panel rotates to 180 degrees
	/// around y while the new one is activated at 180 and rotates back to 0, both with EaseOutBack.
	/// OnLastPanelUpdate hides the old panel halfway, and OnCurrentPanelComplete does the final
	/// cleanup.
	/// </summary>
	void SwitchPanels()
	{						
		currentPanel = panelArray[iCurrentPanelId];
		lastPanel = panelArray[iLastPanelId];
		
		TweenParms param = new TweenParms();
		param.Prop("rotation",new Vector3(0,180,0)).Ease(EaseType.EaseOutBack).OnUpdate(OnLastPanelUpdate);
		HOTween.To(lastPanel.transform, 0.5f, param);
		
		currentPanel.SetActive(true);
		currentPanel.transform.localEulerAngles = new Vector3 (0,180,0);
		
		TweenParms param2 = new TweenParms();
		param2.Prop("rotation",new Vector3(0,0,0)).Ease(EaseType.EaseOutBack).OnComplete(OnCurrentPanelComplete);
		HOTween.To(currentPanel.transform, 0.5f, param2);
	}
	
	/// <summary>
	/// Runs when the flip ends. It activates the current panel, hides the other panels 1 to 5,
	/// records the current id as the last one and clears bInTransition. Index 0, the main panel, is
	/// left alone.
	/// </summary>
	void OnCurrentPanelComplete()
	{
		for(int i=1;i<panelArray.Length;i++)
		{
			if(i == iCurrentPanelId)
			{
				panelArray[i].SetActive(true);
				
				iLastPanelId = iCurrentPanelId;
				
				bInTransition = false;
			}
			else
			{
				panelArray[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Set by the flip's tween updates and cleared when the flip ends; the sidebar handlers ignore
	/// clicks while it is true.
	/// </summary>
	private bool bInTransition = false;
	/// <summary>
	/// Runs on every update of the old panel's tween. Once its y angle passes 90 degrees, where the
	/// panel is edge-on, the panel is hidden.
	/// </summary>
	void OnLastPanelUpdate()
	{
		bInTransition = true;
		
		float y = lastPanel.transform.localEulerAngles.y;
		if(y > 90)
		{
			lastPanel.SetActive(false);
		}
	}
	
	/// <summary>
	/// Maps a panel id to its panel GameObject, or null for any other id; it uses the same pairing
	/// as panelArray.
	/// </summary>
	GameObject GetPanelFromId(int id)
	{
		if(id == RANK_PANEL)
		{
			return rankPanel;
		}else if(id == PET_PANEL)
		{
			return petPanel;
		}else if(id == JUESE_PANEL)
		{
			return juesePanel;
		}else if(id == ACHIEVE_PANEL)
		{
			return achievementsPanel;
		}else if(id == SETTING_PANEL)
		{
			return settingPanel;
		}
		
		return null;
	}
	
	/// <summary>
	/// Redraws the shop for iCurrentTab. The active tab's button is disabled with its "_off"
	/// sprite, the others are enabled with "_on", and only the matching table is shown. Every tab
	/// sprite is invalidated so the change is drawn. An unknown tab value changes nothing.
	/// </summary>
	void UpdateTabButtons()
	{
		Debug.Log("iCurrentTab = " + iCurrentTab);
		
		if(iCurrentTab == LOLIPOP_TAB)
		{
			shop_lolipop_tab_button.GetComponent<UIButton>().enabled = false;
			shop_lolipop_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_loliop_off";
			
			shop_goldegg_tab_button.GetComponent<UIButton>().enabled = true;
			shop_goldegg_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_goldegg_on";
			
			shop_energy_tab_button.GetComponent<UIButton>().enabled = true;
			shop_energy_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_energy_on";
			
			
			shop_lolipopPanel.SetActive(true);
			shop_goldeggPanel.SetActive(false);
			shop_energyPanel.SetActive(false);
			
			//Invalidate
			shop_lolipop_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_goldegg_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_energy_tab_button.GetComponent<UISprite>().Invalidate(true);
			
		}else if(iCurrentTab == GOLDEGG_TAB)
		{
			
			shop_lolipop_tab_button.GetComponent<UIButton>().enabled = true;
			shop_lolipop_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_lolipop_on";
			
			shop_goldegg_tab_button.GetComponent<UIButton>().enabled = false;
			shop_goldegg_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_goldegg_off";
			
			shop_energy_tab_button.GetComponent<UIButton>().enabled = true;
			shop_energy_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_energy_on";
			
			
			shop_lolipopPanel.SetActive(false);
			shop_goldeggPanel.SetActive(true);
			shop_energyPanel.SetActive(false);
			
			//Invalidate
			shop_lolipop_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_goldegg_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_energy_tab_button.GetComponent<UISprite>().Invalidate(true);
		}else if(iCurrentTab == ENERGY_TAB)
		{
			
			shop_lolipop_tab_button.GetComponent<UIButton>().enabled = true;
			shop_lolipop_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_lolipop_on";
			
			shop_goldegg_tab_button.GetComponent<UIButton>().enabled = true;
			shop_goldegg_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_goldegg_on";
			
			shop_energy_tab_button.GetComponent<UIButton>().enabled = false;
			shop_energy_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_energy_off";
			
			
			shop_lolipopPanel.SetActive(false);
			shop_goldeggPanel.SetActive(false);
			shop_energyPanel.SetActive(true);
			
			//Invalidate
			shop_lolipop_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_goldegg_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_energy_tab_button.GetComponent<UISprite>().Invalidate(true);
		}
	}
	
	/// <summary>
	/// Turns the shared popup into the not-enough message without an icon. Example: a label 301
	/// units wide gives -150 + 150.5 + 10, so the label sits about 10 units right of centre.
	/// </summary>
	void UpdateNotEnoughPopup()
	{
		Transform labelText = upgradePopupContent.transform.FindChild("Label");
		labelText.GetComponent<UILabel>().text = ("您的棒棒糖/金蛋不足，请到商店购买。");
		
		Vector2 labelSize = labelText.GetComponent<UILabel>().localSize;
		
		Transform icon = upgradePopupContent.transform.FindChild("Unit");
		icon.gameObject.SetActive(false);
		
		int totalNumPicWidth = (int)(labelSize.x);
		Vector3 labelOriginalPos = labelText.transform.localPosition;
		labelOriginalPos.x = -totalNumPicWidth/2 + labelSize.x/2 + 10;
		
		labelText.transform.localPosition = labelOriginalPos;
	}
	
	/// <summary>
	/// Fills the shared popup with the upgrade price of item iDaojuId at its current level, taken
	/// from column level - 1 of GameData.daojuPrice. Columns 3 and above are paid in eggs and lower
	/// ones in lolipops: level 4 uses column 3 and eggs, level 2 uses column 1 and lolipops. The
	/// icon is drawn at 1.5 times its atlas size, and the row is laid out as in
	/// UpdateCharacterUpgradePanel.
	/// </summary>
	void UpdateDaojuPopup(int iDaojuId)
	{
		Transform labelText = upgradePopupContent.transform.FindChild("Label");
		labelText.GetComponent<UILabel>().text = ("本次升级将花费" + GameData.daojuPrice[iDaojuId, GameData.iCurrentBianshenLevels[iDaojuId] - 1] + "X");
		
		Vector2 labelSize = labelText.GetComponent<UILabel>().localSize;
		
		Transform icon = upgradePopupContent.transform.FindChild("Unit");
		icon.gameObject.SetActive(true);
		if(GameData.iCurrentBianshenLevels[iDaojuId] - 1 >= 3)
		{
			icon.GetComponent<UISprite>().spriteName = "upgrade_goldegg";
			iCurrentConsumeType = CONSUMETYPE_EGG;
		}
		else
		{
			icon.GetComponent<UISprite>().spriteName = "upgrade_lolipop";
			iCurrentConsumeType = CONSUMETYPE_LOLIPOP;
		}
		
		
		iCurrentConsume = GameData.daojuPrice[iDaojuId, GameData.iCurrentBianshenLevels[iDaojuId] - 1];
		
		int iconWidth = (int)(icon.GetComponent<UISprite>().GetAtlasSprite().width * 1.5f);
		int iconHeigh = (int)(icon.GetComponent<UISprite>().GetAtlasSprite().height*1.5f);
		
		icon.GetComponent<UISprite>().SetDimensions(iconWidth, iconHeigh);
		
		int totalNumPicWidth = (int)(labelSize.x + 10 + iconWidth);
		
		Vector3 labelOriginalPos = labelText.transform.localPosition;
		labelOriginalPos.x = -totalNumPicWidth/2 + labelSize.x/2 + 10;
		
		labelText.transform.localPosition = labelOriginalPos;
		
		Vector3 originalPos = icon.transform.localPosition;
		originalPos.x = labelOriginalPos.x + labelSize.x/2 + 10 + iconWidth/2;
		
		icon.transform.localPosition = originalPos;
	}
	
	/// <summary>
	/// Fills the shared popup with a character upgrade price from GameData.upgradePrice. With bMax
	/// the column 3 price is used and always charged in eggs. Otherwise the column is
	/// characterOwned - 1, charged in eggs from column 3 on and in lolipops below it.
	/// </summary>
	void UpdatePopupPanel(bool bMax = false)
	{
		Transform labelText = upgradePopupContent.transform.FindChild("Label");
		
		if(bMax){
			labelText.GetComponent<UILabel>().text = ("本次升级将花费" + GameData.upgradePrice[GameState.iCurrentCharacter,3] + "X");
		}else{
			labelText.GetComponent<UILabel>().text = ("本次升级将花费" + GameData.upgradePrice[GameState.iCurrentCharacter,GameData.characterOwned[GameState.iCurrentCharacter]-1] + "X");
		}
		
		Vector2 labelSize = labelText.GetComponent<UILabel>().localSize;
		
		Transform icon = upgradePopupContent.transform.FindChild("Unit");
		if(bMax)
		{
			icon.GetComponent<UISprite>().spriteName = "upgrade_goldegg";
			iCurrentConsumeType = CONSUMETYPE_EGG;
			
			iCurrentConsume = GameData.upgradePrice[GameState.iCurrentCharacter, 3];
		}else
		{
			if(GameData.characterOwned[GameState.iCurrentCharacter] - 1 >= 3)
			{
				icon.GetComponent<UISprite>().spriteName = "upgrade_goldegg";
				iCurrentConsumeType = CONSUMETYPE_EGG;
			}
			else
			{
				icon.GetComponent<UISprite>().spriteName = "upgrade_lolipop";
				iCurrentConsumeType = CONSUMETYPE_LOLIPOP;
			}
			
			
			iCurrentConsume = GameData.upgradePrice[GameState.iCurrentCharacter,GameData.characterOwned[GameState.iCurrentCharacter]-1];
		}
		
		int iconWidth = icon.GetComponent<UISprite>().GetAtlasSprite().width;
		int iconHeigh = icon.GetComponent<UISprite>().GetAtlasSprite().height;
		icon.GetComponent<UISprite>().SetDimensions(iconWidth, iconHeigh);
		
		icon.gameObject.SetActive(true);
		
		int totalNumPicWidth = (int)(labelSize.x + 10 + iconWidth);
		
		//icon location adjust
		Vector3 labelOriginalPos = labelText.transform.localPosition;
		labelOriginalPos.x = -totalNumPicWidth/2 + labelSize.x/2 + 10;
		
		labelText.transform.localPosition = labelOriginalPos;
		
		//sprite ajust
		Vector3 originalPos = icon.transform.localPosition;
		originalPos.x = labelOriginalPos.x + labelSize.x/2 + 10 + iconWidth/2;
		icon.transform.localPosition = originalPos;
	}
	
	/// <summary>
	/// Instantiates the daily award panel 1100 units above the screen, collects Item1..Item7 into
	/// dailyAwardItems and hooks up the claim button.
	/// </summary>
	void InitDailyItems()
	{
		dailyAwardPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Mainscene/DailyAward Panel") as GameObject);
		dailyAwardPanel.name = "DailyAward Panel";
		dailyAwardPanel.transform.localPosition = new Vector3(0,1100,0);
		
		for(int i = 0 ; i < dailyAwardItems.Length ; i++)
		{
			dailyAwardItems[i] = dailyAwardPanel.transform.FindChild("Item"+(i+1)).gameObject;
		}
		
		dailyAwardBtn = dailyAwardPanel.transform.FindChild("Button");
		UIEventListener.Get(dailyAwardBtn.gameObject).onClick = OnDailyAwardButtonClick;
	}
	
	//UPdate DailyPanel
	void UpdateDailyPanel(int day)
	{
		// Builds the award panel and marks every day. Today shows the DangTian highlight without a
		// stamp, collected days show the collected background and stamp, and all others show the
		// not-collected background. Today's state takes precedence over its collected flag.
		InitDailyItems();
		for(int i = 0; i < dailyAwardItems.Length; i++)
		{
			if(day == i)
			{
				dailyAwardItems[i].transform.FindChild("DangTian").gameObject.SetActive(true);
				dailyAwardItems[i].transform.FindChild("Not Get Bg").gameObject.SetActive(false);
				dailyAwardItems[i].transform.FindChild("Get Bg").gameObject.SetActive(false);
				dailyAwardItems[i].transform.FindChild("Info Container").gameObject.SetActive(true);
				dailyAwardItems[i].transform.FindChild("Stamp").gameObject.SetActive(false);
				
			}
			else if(GameData.IsDailyAwardCollected(i))
			{
				dailyAwardItems[i].transform.FindChild("DangTian").gameObject.SetActive(false);
				dailyAwardItems[i].transform.FindChild("Not Get Bg").gameObject.SetActive(false);
				dailyAwardItems[i].transform.FindChild("Get Bg").gameObject.SetActive(true);
				dailyAwardItems[i].transform.FindChild("Info Container").gameObject.SetActive(true);
				dailyAwardItems[i].transform.FindChild("Stamp").gameObject.SetActive(true);
			}
			else
			{
				dailyAwardItems[i].transform.FindChild("DangTian").gameObject.SetActive(false);
				dailyAwardItems[i].transform.FindChild("Not Get Bg").gameObject.SetActive(true);
				dailyAwardItems[i].transform.FindChild("Get Bg").gameObject.SetActive(false);
				dailyAwardItems[i].transform.FindChild("Info Container").gameObject.SetActive(true);
				dailyAwardItems[i].transform.FindChild("Stamp").gameObject.SetActive(false);
				
			}
		}
	}
	
	//show and dismiss daily award panel
	IEnumerator ShowDailyAwardPanel()
	{		
		// Slides the award panel in after 0.5 s and waits 0.05 s per day item (0.35 s for seven).
		// It then starts an endless pulse on the claim button after that tween's own 0.7 s delay,
		// and 0.2 s later shows the caidai child.
		yield return new WaitForSeconds(0.5f);
		dailyAwardPanel.SetActive(true);
		TweenParms param = new TweenParms();
		param.Prop("localPosition",new Vector3(0,0,0),false).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(dailyAwardPanel.transform, 0.25f, param);
		
		for(int i = 0 ; i < dailyAwardItems.Length ; i++)
		{
			yield return new WaitForSeconds(0.05f);
		}
		
		TweenParms param3 = new TweenParms();
		param3.Prop("localScale",new Vector3(1.02f, 1.03f, 1),false).Ease(EaseType.Linear).Loops(-1, LoopType.YoyoInverse).Delay(0.7f);
		
		HOTween.To(dailyAwardBtn, 0.6f, param3);
		
		yield return new WaitForSeconds(0.2f);
		dailyAwardPanel.transform.FindChild("caidai").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Slides the award panel up to y = 1000 and destroys it when the tween completes.
	/// </summary>
	void DismissDailyAwardPanel()
	{
		TweenParms param = new TweenParms();
		param.Prop("localPosition",new Vector3(0,1000,0),false).Ease(EaseType.EaseInBack).OnComplete(ClearDailyAwardPanel);
		HOTween.To(dailyAwardPanel.transform, 0.3f, param);
	}
	
	void ClearDailyAwardPanel()
	{
		
		Destroy(dailyAwardPanel);
		dailyAwardPanel = null;
	}
	
	/// <summary>
	/// Claims today's award once. It records the claim and adds the bonus from
	/// GameData.dailyAwardBonus, where column 0 is the amount and column 1 the currency (0
	/// lolipops, 1 eggs). It drops the stamp in from scale 4 at y = 200, counts a login day for the
	/// achievement and starts InitMainSceneEx. Repeated clicks are ignored until that sequence
	/// finishes.
	/// </summary>
	public void OnDailyAwardButtonClick(GameObject button)
	{
		if(bDailyAwardBtnClicked){
			return;
		}
		
		bDailyAwardBtnClicked = true;
		
		SoundManager.PlaySfxClickButton();
		
		GameData.CollectDailyAward(currentday);
		
		if(GameData.dailyAwardBonus[currentday, 1] == 0)
		{
			int bonus1 = GameData.dailyAwardBonus[currentday,0];
			GameData.LolipopNum += bonus1;
			TDGAUtils.GetInstance().OnReward(bonus1/50d,"login");
		}
		else if(GameData.dailyAwardBonus[currentday, 1] == 1)
		{
			int bonus2 = GameData.dailyAwardBonus[currentday,0];
			GameData.GoldEggNum += bonus2;
			TDGAUtils.GetInstance().OnPurchase("login",1,bonus2);
			TDGAUtils.GetInstance().OnReward(bonus2,"login");
		}
		
		GameObject stamp = dailyAwardItems[currentday].transform.FindChild("Stamp").gameObject;
		stamp.SetActive(true);
		
		stamp.transform.localScale = new Vector3(4,4,4);
		stamp.transform.localPosition = new Vector3(0,200,0);
		
		HOTween.To(stamp.transform,0.25f, new TweenParms().Prop("localPosition",new Vector3(0,0,0)).Prop("localScale",new Vector3(1,1,1)).Ease(EaseType.EaseOutBack,HOTween.defEaseOvershootOrAmplitude));
		
		Debug.Log("GameData.LolipopNum" + GameData.LolipopNum);
		
		//update achievement login task
		AchievementsAttribute achievement = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_LOGIN_DAYS);
		achievement.currentCount++;
		achievement.SaveAttribute();
		
		StartCoroutine("InitMainSceneEx");
		
	}
	
	/// <summary>
	/// Starts an endless run. It logs a start event unless adventure mode is still set. It then
	/// requires a furthest level of at least 4, an unlocked character and at least one energy, and
	/// shows a tip for the first check that fails. Energy is spent here, before the scene loads.
	/// </summary>
	public void OnEndlessBtnClick()
	{	
		
		if(!GameState.isAdventureMode){
			Umeng.Analytics.Event("endless_mode");
			Umeng.Analytics.EventBegin("endless_mode");
			
			Dictionary<string, object> playdata = new Dictionary<string, object>();
			playdata.Add("character", GameState.iCurrentCharacter + "");
			playdata.Add("pet", PlayerConfig.iCurUsedPet + "");
			
			TalkingDataGA.OnEvent("endless_mode_start", playdata);
		}
		
		if(GameData.iCurrentMaxGuanka < 4)
		{
			ShowTipPopup("闯关模式第3关后解锁！");
			return;
		}
		
		//check if current charecter is locked
		CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		if(character.isLocked){
			ShowTipPopup("当前角色未解锁，请先购买！");
			return;
		}
		
		if(GameData.EnergyNum < 1)
		{
			// Of the tips on this path, only this one contains the substring OnTipConfirmBtnClick
			// looks for, so only a lack of energy leads on to the resource pack.
			ShowTipPopup("当前体力不足，请先购买！");
			return;
		}
		//used 1 energy
		GameData.EnergyNum--;
		
		SoundManager.PlaySfxClickButton();
		
		GameData.iRMBPayedPerGame = 0;
		
		StartCoroutine(EndlessBtnClickEx());
	}
	
	/// <summary>
	/// After 0.2 s, sets the game screen and non-adventure mode and loads the Loading scene with
	/// EndlessScene as the level to preload. Application.LoadLevel does not load immediately, so
	/// the preload name set afterwards is in place when Loading starts.
	/// </summary>
	IEnumerator EndlessBtnClickEx()
	{
		yield return new WaitForSeconds(0.2f);
		GameState.iCurrentScreenId = GameState.GAMESCREEN_GAME;
		
		GameState.isAdventureMode = false;
		
		Application.LoadLevel("Loading");
		GameState.preloadLevelName = "EndlessScene";
	}
	
	/// <summary>
	/// Adventure button: a locked character opens its pack instead. Otherwise the level selection
	/// loads after 0.1 s with adventure mode set.
	/// </summary>
	public void OnAdventureBtnClick()
	{
		//check if current charecter is locked
		CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		
		if(character.isLocked){
			StartCoroutine(ShowSuperLibao(character.id, 0f));
			return;
		}
		
		SoundManager.PlaySfxClickButton();
		
		StartCoroutine(AdventureBtnClickEx(0.1f));
	}
	
	IEnumerator AdventureBtnClickEx(float delay = 0.1f)
	{
		yield return new WaitForSeconds(delay);
		GameState.iCurrentScreenId = GameState.GAMESCREEN_LEVEL;
		
		GameState.isAdventureMode = true;
		
		Application.LoadLevel("Loading");
		GameState.preloadLevelName = "NewGuanka";
	}
	
	//tool
	void ShowHideBlurBg(bool bShowHideBg)
	{
	}
	
	/// <summary>
	/// Creates a tip popup showing s and slides its content in after 0.1 s with EaseOutBack. Each
	/// call adds a new popup, and the fields keep the latest one.
	/// </summary>
	public void ShowTipPopup(string s)
	{
		tipPopup = NGUITools.AddChild(uiRoot, Resources.Load("UI/Mainscene/Tip Popup Panel") as GameObject);
		tipPopupContent = tipPopup.transform.FindChild("Panelbg").gameObject;
		tipPopupConfirmBtn = tipPopupContent.transform.FindChild("Confirm Button").gameObject;
		UIEventListener.Get(tipPopupConfirmBtn).onClick = OnTipConfirmBtnClick;
		
		tipPopupContent.transform.FindChild("Label").GetComponent<UILabel>().text = (s);
		
		TweenParms param2 = new TweenParms();
		param2.Prop("localPosition",new Vector3(0,0,0),false).Ease(EaseType.EaseOutBack,1f,HOTween.defEasePeriod).Delay(0.1f).UpdateType(UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(tipPopupContent.transform, 0.3f, param2);
	}
	
	/// <summary>
	/// Slides the tip away and schedules its removal. When the text contains the shortage
	/// substring, as the energy tip does, it opens the resource pack 0.6 s later. Music returns to
	/// 0.66.
	/// </summary>
	public void OnTipConfirmBtnClick(GameObject button)
	{
		TweenParms param2 = new TweenParms();
		param2.Prop("localPosition",new Vector3(0,1000,0),false).Ease(EaseType.EaseInBack).UpdateType(UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(tipPopupContent.transform, 0.3f, param2);
		
		SoundManager.PlaySfxClickButton();
		
		string textContent = tipPopupContent.transform.FindChild("Label").GetComponent<UILabel>().text;
		StartCoroutine(DismissTipPopupEx());
		
		if(textContent.Contains("不足")){
			StartCoroutine(ShowResLibao(0.6f));
		}
		
		SoundManager.SetMusicVolume(0.66f);
	}
	
	/// <summary>
	/// Opens a pack panel for the resource pack after delay and records it in iShowLibaoId, so
	/// DismissLibaoPanel sends the player on to the egg shop.
	/// </summary>
	IEnumerator ShowResLibao(float delay = 0.1f)
	{
		yield return new WaitForSeconds(delay);
		giftPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
		LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
		panel.SetMainScene(this);
		
		int[] id = {LibaoAttribute.LIBAO_RES };
		iShowLibaoId = id[0];
		panel.SetContent(id);
	}
	
	/// <summary>
	/// Opens the pack tied to character cid: 1 and 3 get the DAIMENG pack, 2 and 4 the ZHUANGB
	/// pack. Any other cid leaves id[0] at 0.
	/// </summary>
	IEnumerator ShowSuperLibao(int cid, float delay = 0)
	{
		yield return new WaitForSeconds(delay);
		
		giftPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
		LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
		panel.SetMainScene(this);
		
		
		int[] id = new int[1];
		
		if(cid == 1 || cid == 3){
			id[0] = LibaoAttribute.LIBAO_DAIMENG;
		}else if(cid == 2 || cid == 4){
			id[0] = LibaoAttribute.LIBAO_ZHUANGB;
		}
		
		iShowLibaoId = id[0];
		panel.SetContent(id);
	}
	
	/// <summary>
	/// Runs the return paths before the tip disappears: an open gacha panel is closed and the
	/// lolipop shop opened, and if the main panel is hidden the view returns to the character
	/// panel. The popup is destroyed 0.6 s later, after its slide-out.
	/// </summary>
	IEnumerator DismissTipPopupEx()
	{
		if(gachaPanel != null && gachaPanel.activeSelf)
		{
			OnGachaBackBtnClick(null);
			OnPlusLolipopClick();
		}
		
		if(!mainPanel.activeSelf)
		{
			OnShopBackBtnClick();
		}
		
		yield return new WaitForSeconds(0.6f);
		Destroy(tipPopup);
	}
	
	//////////////////////////////////
	/// setting sidebar
	/////////////////////////////////
	public void OnSettingOperationBtnClick()
	{
		// Setting toggles flip their flag, save the settings and redraw the settings tab; the
		// music toggle also starts or stops the music.
		SoundManager.PlaySfxClickButton();
		
		GameData.bLeftAttackOp = !GameData.bLeftAttackOp;
		
		GameData.SaveSettings();
		
		UpdateSettingPanel();
	}
	
	public void OnSettingSoundBtnClick()
	{
		SoundManager.PlaySfxClickButton();
		
		SoundManager.bEnableMusic = !SoundManager.bEnableMusic;
		
		GameData.SaveSettings();
		
		UpdateSettingPanel();
		
		if(SoundManager.bEnableMusic){
			SoundManager.PlayMainSceneMusic();
		}else{
			AudioController.StopMusic();
		}
	}
	
	public void OnSettingSfxBtnClick()
	{
		SoundManager.PlaySfxClickButton();
		
		SoundManager.bEnableSfx = !SoundManager.bEnableSfx;
		
		GameData.SaveSettings();
		
		UpdateSettingPanel();
	}
	
	/// <summary>
	/// Goes back from settings to the character panel with the main sidebar. The click sound plays
	/// even while a flip is still running.
	/// </summary>
	public void OnSettingBackBtnClick()
	{
		SoundManager.PlaySfxClickButton();
		
		if(!bInTransition)
		{
			if(iLastPanelId != JUESE_PANEL)
			{
				mainSideBar.SetActive(true);
				settingSideBar.SetActive(false);
				iCurrentPanelId = JUESE_PANEL;
				SwitchPanels();
				UpdateSidebar(JUESE_PANEL);
			}
		}
	}
	
	/// <summary>
	/// Quit button with the same channel-dependent exit as Escape in Update, but without the
	/// one-second debounce.
	/// </summary>
	public void OnSettingQuitBtnClick()
	{
		SoundManager.PlaySfxClickButton();
		
		if(AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BasePay && !AnyPaySDK.PayToolkit.GetInstance().test_pay){
			CmBillingAndroid.Instance.ExitWithUI();
			
		}else if(AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BaseThree && !AnyPaySDK.PayToolkit.GetInstance().test_pay){
			//如果是苹果的不退出
			if(GameState.isPlatformBuild){
				if(Application.platform == RuntimePlatform.Android){				
					using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							jo.Call("exitGame");
						}
					}
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
					
				}
			}else{
				Application.Quit();
			}
		}else if(AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BaiduPay && !AnyPaySDK.PayToolkit.GetInstance().test_pay){
			if(Application.platform == RuntimePlatform.Android){
				
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
						jo.Call("exitGame");
					}
				}	
			}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				
			}
			
		}else{
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Setting tab buttons select a tab and redraw the panel.
	/// </summary>
	public void OnSettingSetBtnClick()
	{
		SoundManager.PlaySfxClickButton();
		
		iCurrentSettingTab = SETTING_TAB_SETTING;
		UpdateSettingPanel();
	}
	
	public void OnSettingHelpBtnClick()
	{
		SoundManager.PlaySfxClickButton();
		
		iCurrentSettingTab = SETTING_TAB_HELP;
		UpdateSettingPanel();
	}
	
	public void OnSettingAboutBtnClick()
	{
		SoundManager.PlaySfxClickButton();
		
		iCurrentSettingTab = SETTING_TAB_ABOUT;
		UpdateSettingPanel();
	}
	
	/// <summary>
	/// Gift icon: shows the super pack until it is owned and the resource pack afterwards, using
	/// the ids LibaoConfig supplies.
	/// </summary>
	public void OnGiftPackClick()
	{
		SoundManager.PlaySfxClickButton();

		ShowHideBlurBg(true);
		
		if(!LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER).owned){
			giftPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
			LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
			panel.SetMainScene(this);
			
			int[] id = {LibaoConfig.GetSuperLibaoID()};
			iShowLibaoId = id[0];
			panel.SetContent(id);
		}else{
			giftPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
			LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
			panel.SetMainScene(this);
			
			int[] id = {LibaoConfig.GetResLibaoID()};
			iShowLibaoId = id[0];
			panel.SetContent(id);
		}
	}
	
	/// <summary>
	/// Pet pack offer from the gacha panel's button; the id comes from
	/// LibaoConfig.ShowPetLibaoInGacha.
	/// </summary>
	public void ShowPetLibaoPanel(GameObject button)
	{
		giftPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
		LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
		panel.SetMainScene(this);
		
		int[] id = {LibaoConfig.ShowPetLibaoInGacha()};
		iShowLibaoId = id[0];
		panel.SetContent(id);
	}
	
	/// <summary>
	/// Resource pack offer requested from the pet gallery. Closing it leads to the egg shop, like
	/// any resource pack.
	/// </summary>
	public void ShowResLibaoFromPetGallery()
	{
		giftPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
		LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
		panel.SetMainScene(this);
		
		int[] id = {LibaoAttribute.LIBAO_RES};
		iShowLibaoId = id[0];
		panel.SetContent(id);
	}
	
	/// <summary>
	/// Delayed pet pack offer shown after every third gacha result.
	/// </summary>
	IEnumerator ShowPetLibao(float delay = 0.2f)
	{
		yield return new WaitForSeconds(delay);		
		
		giftPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
		LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
		panel.SetMainScene(this);
		
		int[] id = {LibaoConfig.ShowPetLibaoInGacha()};
		iShowLibaoId = id[0];
		panel.SetContent(id);
	}
	
	/// <summary>
	/// Shows the gift panel after delay. If isTutorialShowed is set and LogClientConnect.sim_type
	/// is "1", the XINSHOU pack is shown and the flag cleared, so it appears only once. Otherwise
	/// LibaoConfig.GetLibaoIDForMainScene supplies the ids and the first is recorded, which needs a
	/// non-empty array.
	/// </summary>
	IEnumerator ShowGiftPanel(float delay = 0.1f)
	{
		yield return new WaitForSeconds(delay);
		
		ShowHideBlurBg(true);
		
		string sim = LogClientConnect.sim_type;
		if(GameState.isTutorialShowed){
			
			Debug.Log("sim " + sim);
			
			if(sim.Equals("1")){
				Debug.Log("show xinshou libao ");
				giftPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
				LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
				panel.SetMainScene(this);
				
				panel.SetContent(new int[]{ LibaoAttribute.LIBAO_XINSHOU });
				iShowLibaoId = LibaoAttribute.LIBAO_XINSHOU;
				GameState.isTutorialShowed = false;
				yield return null;
			}else{
				giftPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
				LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
				panel.SetMainScene(this);
				int[] ids = LibaoConfig.GetLibaoIDForMainScene();
				panel.SetContent(ids);
				iShowLibaoId = ids[0];
				yield return null;
			}
		}else{
			giftPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
			LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
			panel.SetMainScene(this);
			int[] ids = LibaoConfig.GetLibaoIDForMainScene();
			panel.SetContent(ids);
			iShowLibaoId = ids[0];
			yield return null;
		}
	}
	
	/// <summary>
	/// Runs when a pack panel closes; the follow-up depends on iShowLibaoId. Resource pack: close
	/// any open gacha panel, upgrade panel or gallery, then open the egg shop. Super pack: switch
	/// to character 0 unless bShowSuperFromCrq is set, which is then cleared. XINSHOU: show the
	/// regular gift panel 0.5 s later. Every pack except XINSHOU also queues the wuling guide, and
	/// the id is then reset to -1.
	/// </summary>
	public void DismissLibaoPanel()
	{
		ShowHideBlurBg(false);
		
		if(iShowLibaoId == LibaoAttribute.LIBAO_RES){
			if(gachaPanel != null && gachaPanel.activeSelf){
				OnGachaBackBtnClick(null);
			}
			if(petUpgradePanel != null && petUpgradePanel.activeSelf){
				OnPetUpgradePanelCloseClick(null);
			}
			if(petGalleryPanel != null && petGalleryPanel.activeSelf){
				OnPetGalleryBackButtonClick(null);
			}
			
			OnPlusEggClick();
		}else if(iShowLibaoId == LibaoAttribute.LIBAO_SUPER){
			if(!bShowSuperFromCrq){
				showCharacter(0);
			}else{
				bShowSuperFromCrq = false;
			}
		}else if(iShowLibaoId == LibaoAttribute.LIBAO_XINSHOU){
			StartCoroutine(ShowGiftPanel(0.5f));
		}
		
		if(iShowLibaoId != LibaoAttribute.LIBAO_XINSHOU){
			StartCoroutine(ShowWulingGuide());
		}
		
		iShowLibaoId = -1;
	}
	
	/// <summary>
	/// Shows the step guide 0.1 s later, but only if GameData reports it has not been shown yet.
	/// </summary>
	IEnumerator ShowWulingGuide()
	{
		yield return new WaitForSeconds(0.1f);
		
		if(GameData.IsFirstShowWulingGuide()){
			GameObject obj = Resources.Load("UI/Mainscene/StepGuide Panel") as GameObject;
			GameObject guide = NGUITools.AddChild(uiRoot, obj);
			
			StepGuidePanel guidePanel = guide.GetComponent<StepGuidePanel>();
			guidePanel.SetMainscene(this);
			guidePanel.ShowGuideDialog(1);
		}
	}
	
	//"UI/Mainscene/Achievement Item"
	public void UpdateAchievementPanel(bool bShowDaily = false)
	{
		// Rebuilds both task lists and shows the daily one when bShowDaily is true, otherwise the
		// achievements. Old items are destroyed at frame end, so childCount stays fixed while
		// looping. Items are named "achievement item<i>" and "daily item<id>".
		// OnAchievementTaskBtnClick reads the id back from the last character, so ids must be
		// single digits.
		achievementGrid = achievementsPanel.transform.FindChild("Scroll View/Grid").gameObject;
		UIGrid grid = achievementGrid.GetComponent<UIGrid>();
		
		for(int i=0;i<grid.transform.childCount;i++)
		{
								
			GameObject child = grid.transform.GetChild(i).gameObject;														
			Destroy(child);
			grid.Reposition();
		}
		
		// Achievement ids run from 1 to 7. The bar shows the count against the goal of the shown
		// tier, so 30 of 50 fills it to 0.6.
		for(int i =1; i < 8; i++)
		{
			AchievementsAttribute achievement = AchievementsConfig.GetAchievement(i);
			achievement.SetDesp();
			GameObject item = NGUITools.AddChild(achievementGrid, Resources.Load("UI/Mainscene/Achievement Item") as GameObject);
			item.name = "achievement item" + i;			
			item.transform.FindChild("Desp").GetComponent<UILabel>().text = achievement.desp;
			int tier = achievement.GetShownTier();
			item.transform.FindChild("Number").GetComponent<UILabel>().text = achievement.currentCount.ToString() + "/" + achievement.totalCount[tier].ToString();
			item.transform.FindChild("Progress Bar").GetComponent<UISlider>().value = (float)achievement.currentCount/(float)achievement.totalCount[tier];
			
			GameObject button = item.transform.FindChild("button").gameObject;
			UIEventListener.Get(button).onClick = OnAchievementTaskBtnClick;
			
			string priceStr = string.Empty;
			// The reward label and rank frame follow the achievement level: X5 with bronze at
			// level 0, X10 with silver at level 1, and X20 with gold when the shown tier is 2.
			if(achievement.level == 0){
				priceStr = "X5";
				item.transform.FindChild("rank").GetComponent<UISprite>().spriteName = "chengjiu_rank_brown";
			}else if(achievement.level == 1){
				item.transform.FindChild("rank").GetComponent<UISprite>().spriteName = "chengjiu_rank_silver";
				priceStr = "X10";
			}else if(tier == 2){
				item.transform.FindChild("rank").GetComponent<UISprite>().spriteName = "chengjiu_rank_gold";
				priceStr = "X20";
			}
			
			// A goal not yet met gets a disabled grey button; a met goal gets the active claim
			// button.
			if(!achievement.IsSatisfied()){
				button.transform.GetComponent<UIButton>().enabled = false;				
				button.transform.GetComponent<UIButton>().normalSprite = "chengju_liingqu_gray";
				button.transform.GetComponent<UISprite>().spriteName = "chengju_liingqu_gray";
				
				button.transform.FindChild("Normal").GetComponent<UILabel>().text = priceStr;
				button.transform.FindChild("Gray").GetComponent<UILabel>().text = priceStr;
				
				button.transform.FindChild("Normal").gameObject.SetActive(false);
				button.transform.FindChild("Gray").gameObject.SetActive(true);
			}else{
				button.transform.GetComponent<UIButton>().enabled = true;
				button.transform.GetComponent<UIButton>().normalSprite = "chengjiu_lingqujindan";
				button.transform.GetComponent<UISprite>().spriteName = "chengjiu_lingqujindan";
				
				button.transform.FindChild("Normal").GetComponent<UILabel>().text = priceStr;
				button.transform.FindChild("Gray").GetComponent<UILabel>().text = priceStr;
				
				button.transform.FindChild("Normal").gameObject.SetActive(true);
				button.transform.FindChild("Gray").gameObject.SetActive(false);
			}
		}
		
		grid.repositionNow = true;
		if(bShowDaily){
			achievementGrid.SetActive(false);
		}else{
			achievementGrid.SetActive(true);
		}
		
		dailyTaskGrid = achievementsPanel.transform.FindChild("Scroll View/Daily Grid").gameObject;
		UIGrid dailyTaskGridc = dailyTaskGrid.GetComponent<UIGrid>();
		
		for(int i=0;i<dailyTaskGridc.transform.childCount;i++)
		{
								
			GameObject child = dailyTaskGridc.transform.GetChild(i).gameObject;														
			Destroy(child);
			dailyTaskGridc.Reposition();
		}
		
		int[] taskIds = DailyTaskConfig.GetDailyTaskIDs();
		for(int j = 0; j < taskIds.Length; j++)
		{
			DailyTaskAttribute task = DailyTaskConfig.GetDailyTask(taskIds[j]);
			task.SetDesp();
			GameObject item = NGUITools.AddChild(dailyTaskGrid, Resources.Load("UI/Mainscene/Achievement Item") as GameObject);
			item.name = "daily item" + taskIds[j];			
			item.transform.FindChild("Desp").GetComponent<UILabel>().text = task.desp;
			item.transform.FindChild("Number").GetComponent<UILabel>().text = task.currentCount.ToString() + "/" + task.totalCount.ToString();
			item.transform.FindChild("Progress Bar").GetComponent<UISlider>().value = (float)task.currentCount/(float)task.totalCount;
			
			GameObject button = item.transform.FindChild("button").gameObject;
			UIEventListener.Get(button).onClick = OnAchievementTaskBtnClick;
			
			GameObject foreground = item.transform.FindChild("Progress Bar/Foreground").gameObject;
			string priceStr = "X2";
			
			// Daily tasks have three states: not done (grey, disabled), done and collected
			// (collected sprite, no price, bar recoloured), and done but not collected (active
			// claim button). Each shows a reward of X2.
			if(!task.IsSatisfied()){
				button.transform.GetComponent<UIButton>().enabled = false;				
				button.transform.GetComponent<UIButton>().normalSprite = "chengju_liingqu_gray";
				button.transform.GetComponent<UISprite>().spriteName = "chengju_liingqu_gray";
				
				button.transform.FindChild("Normal").GetComponent<UILabel>().text = priceStr;
				button.transform.FindChild("Gray").GetComponent<UILabel>().text = priceStr;
				
				button.transform.FindChild("Normal").gameObject.SetActive(false);
				button.transform.FindChild("Gray").gameObject.SetActive(true);
			}else if(task.IsSatisfied() && task.IsCollected()){
				button.transform.GetComponent<UIButton>().enabled = false;
				button.transform.GetComponent<UIButton>().normalSprite = "chengjiu_huangseyilingqu";
				button.transform.GetComponent<UISprite>().spriteName = "chengjiu_huangseyilingqu";
				button.transform.FindChild("Normal").GetComponent<UILabel>().text = priceStr;
				button.transform.FindChild("Gray").GetComponent<UILabel>().text = priceStr;
				
				button.transform.FindChild("Normal").gameObject.SetActive(false);
				button.transform.FindChild("Gray").gameObject.SetActive(false);
				
				foreground.transform.GetComponent<UISprite>().spriteName = "chengjiu_jindu1";
			}else{
				button.transform.GetComponent<UIButton>().enabled = true;
				button.transform.GetComponent<UIButton>().normalSprite = "chengjiu_lingqujindan";
				button.transform.GetComponent<UISprite>().spriteName = "chengjiu_lingqujindan";
				button.transform.FindChild("Normal").GetComponent<UILabel>().text = priceStr;
				button.transform.FindChild("Gray").GetComponent<UILabel>().text = priceStr;
				
				button.transform.FindChild("Normal").gameObject.SetActive(true);
				button.transform.FindChild("Gray").gameObject.SetActive(false);
			}
		}
		
		dailyTaskGridc.repositionNow = true;
		if(bShowDaily){
			dailyTaskGrid.SetActive(true);
		}else{
			dailyTaskGrid.SetActive(false);
		}
		
		// The switch button is reset to the sprite it shows while achievements are visible.
		achieveTaskButton = achievementsPanel.transform.FindChild("Swith Button").gameObject;
		achieveTaskButton.GetComponent<UISprite>().spriteName = "panel_label_renwu";
		
	}
	
	/// <summary>
	/// Toggles between the achievement and daily grids, swapping the switch button sprite and
	/// resetting the scroll view to its start.
	/// </summary>
	public void OnAchievementSwitchBtnClick()
	{
		if(bShowAchievement)
		{
			achievementGrid.SetActive(false);
			dailyTaskGrid.SetActive(true);	
			bShowAchievement = false;
			
			achieveTaskButton.GetComponent<UIButton>().normalSprite = "panel_label_chengjiu";
			achieveTaskButton.GetComponent<UISprite>().spriteName = "panel_label_chengjiu";
			achievementsPanel.transform.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();
		}else{
			achievementGrid.SetActive(true);
			dailyTaskGrid.SetActive(false);
			bShowAchievement = true;
			
			achieveTaskButton.GetComponent<UIButton>().normalSprite = "panel_label_renwu";
			achieveTaskButton.GetComponent<UISprite>().spriteName = "panel_label_renwu";
			achievementsPanel.transform.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();
		}
	}
	
	/// <summary>
	/// Claim button handler. The parent item's name gives the list, and its last character gives
	/// the id. A satisfied achievement shows a medal panel for its level, moves to the next level
	/// and redraws. A daily task that is satisfied and not yet collected shows the gold medal, is
	/// marked collected and redraws with the daily list visible.
	/// </summary>
	public void OnAchievementTaskBtnClick(GameObject button)
	{
		GameObject item = button.transform.parent.gameObject;
		string name = button.transform.parent.name;
		
		if(name.Contains("achievement")){
			// Example: "achievement item3" gives id 3, but an id of 10 would be read as 0.
			int achievementId = System.Convert.ToInt32(name.Substring(name.Length - 1));
			Debug.Log("achievement id " + achievementId);
			AchievementsAttribute achievement = AchievementsConfig.GetAchievement(achievementId);
			if(achievement.IsSatisfied()){
				Gacha_Return tempData = new Gacha_Return();
				tempData.gacha_type = 1;
				tempData.gacha_value = achievement.price[achievement.level];
				TDGAUtils.GetInstance().OnReward(achievement.price[achievement.level] ,"achievement id:" + achievementId);
				
				GameObject panel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Mainscene/Achievements Medal Panel") as GameObject);
				MedalPanel medalPanel = panel.GetComponent<MedalPanel>();
				medalPanel.SetMedal(achievement.level, 0);
				
				achievement.level++;
				achievement.SaveAttribute();
								
				UpdateAchievementPanel(false);
			}
		}
		
		if(name.Contains("daily")){
			int taskId = System.Convert.ToInt32(name.Substring(name.Length - 1));
			Debug.Log("daily task id " + taskId);
			DailyTaskAttribute task = DailyTaskConfig.GetDailyTask(taskId);
			if(task.IsSatisfied() && !task.IsCollected())
			{
				
				GameObject panel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Mainscene/Achievements Medal Panel") as GameObject);
				MedalPanel medalPanel = panel.GetComponent<MedalPanel>();
				medalPanel.SetMedal(MedalPanel.MEDAL_GOLD, 1);
				task.iCollect = 1;
				task.SaveAttribute();
				TDGAUtils.GetInstance().OnReward(2,"daily task id:" + taskId);
				UpdateAchievementPanel(true);
			}
		}
	}
	
	/// <summary>
	/// Handler for GameEventManager.UpdateEnergy; rewrites both energy labels from GameData.
	/// </summary>
	void UpdateEnergy()
	{
		mainPanelEnergy.transform.FindChild("Energy Number").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
		shopPanelEnergy.transform.FindChild("Label").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
	}
	
	//money only
	public void VoucherBtnClick()
	{
	}
	
	/// <summary>
	/// Tutorial start. It makes sure the player has at least one of each of two power-ups: a count
	/// below 1 is set to 1 and higher counts are kept. It sets the tutorial, tutorial-shown and
	/// adventure flags and loads EndlessScene through Loading. The tutorial-shown flag later lets
	/// ShowGiftPanel consider the XINSHOU pack.
	/// </summary>
	public void OnTutorialBtnClick()
	{
		//give powerup for tutorial
		
		PowerupItemAttribute item1 = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY);
		if(item1.count < 1){
			PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY, 1);
		}
		
		PowerupItemAttribute item2 = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING);
		if(item2.count < 1){
			PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_XUEPING, 1);
		}
		
		GameState.isTutorialMode = true;
		GameState.isTutorialShowed = true;
		GameState.isAdventureMode = true;
		GameState.preloadLevelName = "EndlessScene";
		Application.LoadLevel("Loading");
	}
	
	/// <summary>
	/// Hands the gift exchange to LogClientConnect.
	/// </summary>
	public void OnExchangeButtonClick()
	{
		
		LogClientConnect.GetInstance().GameGift();
	}
	
	/// <summary>
	/// Sets the wuling button icon for characters 0 to 4; any other id keeps the previous icon.
	/// </summary>
	public void UpdateWulinIcon()
	{
		if(GameState.iCurrentCharacter == 0){
			wulinBtn.GetComponent<UISprite>().spriteName = "mainscene_wuling_zzx";
		}else if(GameState.iCurrentCharacter == 1){
			wulinBtn.GetComponent<UISprite>().spriteName = "mainscene_wuling_feifei";
		}else if(GameState.iCurrentCharacter == 2){
			wulinBtn.GetComponent<UISprite>().spriteName = "mainscene_wuling_bobi";
		}else if(GameState.iCurrentCharacter == 3){
			wulinBtn.GetComponent<UISprite>().spriteName = "mainscene_wuling_xdd";
		}else if(GameState.iCurrentCharacter == 4){
			wulinBtn.GetComponent<UISprite>().spriteName = "mainscene_wuling_crq";
		}
	}
	
	/// <summary>
	/// Remembers which character's wuling item is being bought and starts the payment; OnPaySuccess
	/// handles suffix 123 using iWulingIdx.
	/// </summary>
	public void BuyWulingSuo(int idx)
	{
		string success = "GameGUI|OnPaySuccess|";
		
		iWulingIdx = idx;
		AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.WulingSuo, success + "123", string.Empty);
	}
}
