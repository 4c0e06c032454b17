/*
 * Runs one play session and its menus: on the run screens it spawns the chosen character, and that
 * spawn starts the run through the static GameEventManager events. On game over it offers a paid
 * revive. The pause paths share oldTimeScale and oldFixedDeltaTime, so a resume restores whatever
 * the latest pause stored there. Replay and menu paths instead set time to scale 1 before a scene
 * load. UI callbacks write GameState.iCurrentState before OnPauseDismissFinished reads it to
 * choose between resuming and reloading the endless scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives one run in the current scene. Every pause path caches timeScale and fixedDeltaTime before
/// zeroing them, and resume paths restore from that cache; the pause button keeps the cache when
/// time is already stopped.
/// </summary>
public class GameLogic : MonoBehaviour {
	
	/// <summary>
	/// Found by scene path: in Awake only on the four run screens, otherwise in GameStart when it
	/// is still null.
	/// </summary>
	private PlatformGenerator platformManager;
	private GameGUI gamegui;
	private bool isGameOver;
	/// <summary>
	/// Set in the inspector per scene and copied into GameState.iCurrentScreenId in Awake.
	/// </summary>
	public int iCurrentScreenId;
	/// <summary>
	/// Time settings saved before a pause freezes time; the resume paths read them back, and they
	/// are the divisor when time is set back to scale 1.
	/// </summary>
	private float oldTimeScale;
	private float oldFixedDeltaTime;
	
	/// <summary>
	/// Paid revives left for this instance; each successful revive payment takes one, and at zero
	/// the reborn paths go to the result scene instead.
	/// </summary>
	private int maxRebornCount=3;
	
	void Awake()
	{
		//Caching platformManager
		GameState.iCurrentScreenId = iCurrentScreenId;
		// Only the street, forest, desert and dungeon screens (ids 4 to 7) get a platform manager;
		// the result screen needs just the GUI, and any other screen leaves both null.
		if( GameState.iCurrentScreenId==GameState.GAMESCREEN_STREET || GameState.iCurrentScreenId==GameState.GAMESCREEN_FOREST || GameState.iCurrentScreenId==GameState.GAMESCREEN_DESERT || GameState.iCurrentScreenId==GameState.GAMESCREEN_DUNGEON )
		{
			this.platformManager = GameObject.Find("/PlatformManager").GetComponent(typeof(PlatformGenerator)) as PlatformGenerator;
			gamegui = GameObject.Find ("/GameGUI").GetComponent (typeof(GameGUI)) as GameGUI;
		}else if(iCurrentScreenId==GameState.GAMESCREEN_RESULT)
		{
			gamegui = GameObject.Find ("/GameGUI").GetComponent (typeof(GameGUI)) as GameGUI;
		}
	}

	// Use this for initialization
	void Start () {
		// Stays true until the GameStart event fires.
		this.isGameOver = true;
		// OnDestroy removes these handlers again; the events are static, so a handler left
		// attached would keep this destroyed component referenced.
		GameEventManager.GameStart += GameStart;
		GameEventManager.GameOver += GameOver;
		GameEventManager.GameReborn += GameReborn;
		GameEventManager.GotoRewardScene+=GotoRewardScene;
		GameEventManager.FireMissles+=HandleFireMissles;
        GameEventManager.GameTransitionComplete+=GameTransitionComplete;
		// The result and main screens have no runner; on every other screen the character panel is
		// hidden and the stored character is spawned at once.
		if( GameState.iCurrentScreenId!=GameState.GAMESCREEN_RESULT && GameState.iCurrentScreenId!=GameState.GAMESCREEN_MAIN )
		{
			gamegui.ShowHideCharactorPanel(false);
			GenerateRandomCharacter();
		}
	}

	/// <summary>
	/// The choice comes from GameState.iCurrentCharacter, not chance: with GameData.bXMEanble set,
	/// indices 0 to 7 pick the Panda prefabs, otherwise 0 to 4 pick the second set. Any other index
	/// spawns nothing, so GameStart is never triggered. InitCharacter runs up to its first yield
	/// inside StartCoroutine, so the prefab exists before Runner.id is assigned, while GameStart
	/// fires a frame later, after the id is set.
	/// </summary>
	private void GenerateRandomCharacter ()
	{
		int currentIndex=GameState.iCurrentCharacter;
		if (GameData.bXMEanble) { 
			if (currentIndex == 0) {
				StartCoroutine (this.InitCharacter ("Panda"));
				Runner.id = "Panda";						
			} else if (currentIndex == 1) {
				StartCoroutine (this.InitCharacter ("Panda_iron"));
				Runner.id = "Panda_iron";						
			} else if (currentIndex == 2) {
				StartCoroutine (this.InitCharacter ("Panda_usa"));
				Runner.id = "Panda_usa";						
			} else if (currentIndex == 3) {
				StartCoroutine (this.InitCharacter ("Panda_super"));
				Runner.id = "Panda_super";						
			} else if (currentIndex == 4) {
				StartCoroutine (this.InitCharacter ("Panda_bfx"));
				Runner.id = "Panda_bfx";						
			} else if (currentIndex == 5) {
				StartCoroutine (this.InitCharacter ("Panda_zzx"));
				Runner.id = "Panda_zzx";						
			} else if (currentIndex == 6) {
				StartCoroutine (this.InitCharacter ("Panda_ldx"));
				Runner.id = "Panda_ldx";						
			} else if (currentIndex == 7) {
				StartCoroutine (this.InitCharacter ("Panda_maonv"));
				Runner.id = "Panda_maonv";						
			}
			
		} else {
			
			if (currentIndex == 0) {
				StartCoroutine (this.InitCharacter ("GGBond"));
				Runner.id = "GGBond";						
			} else if (currentIndex == 1) {
				StartCoroutine (this.InitCharacter ("Feifei"));
				Runner.id = "Feifei";						
			} else if (currentIndex == 2) {
				StartCoroutine (this.InitCharacter ("Bobe"));
				Runner.id = "Bobe";						
			} else if (currentIndex == 3) {
				StartCoroutine (this.InitCharacter ("Slowpoke"));
				Runner.id = "Slowpoke";						
			} else if (currentIndex == 4) {
				StartCoroutine (this.InitCharacter ("StrongPig"));
				Runner.id = "StrongPig";						
			}
		}
		
	}

	void OnDestroy(){
        
        GameEventManager.GameStart -= GameStart;
		GameEventManager.GameOver -= GameOver;
        GameEventManager.GameReborn -= GameReborn;
		GameEventManager.GotoRewardScene-=GotoRewardScene;
		GameEventManager.FireMissles-=HandleFireMissles;
        GameEventManager.GameTransitionComplete -= GameTransitionComplete;
		// The endless-mode analytics event is closed only when the run was not in adventure mode.
		if(!GameState.isAdventureMode){
			Umeng.Analytics.EventEnd("endless_mode");
		}
	}
	
	void HandleFireMissles ()
	{
		
	}
	
	/// <summary>
	/// Listener to GameStart event
	/// </summary>
	private void GameStart(){
		this.isGameOver = false;
		GameState.iCurrentState=GameState.GAMESTATE_STARTED;
		// Falls back to a path lookup when Awake skipped the platform manager because the screen
		// id was not a run screen.
		if( this.platformManager!=null )
		{
			platformManager.OnGameStartState();
		}else
		{	
			this.platformManager = GameObject.Find("/PlatformManager").GetComponent(typeof(PlatformGenerator)) as PlatformGenerator;
			platformManager.OnGameStartState();
		}
	}
	
	/// <summary>
	/// Listener to GameOver event
	/// </summary>
	private void GameOver(){
		this.isGameOver = true;
		// With a cached GUI the reborn panel appears after half a second of real time; after a
		// fresh lookup it appears at once.
		if( this.gamegui!=null )
		{
			StartCoroutine(RebornCoroutine());
		}else
		{	
			gamegui = GameObject.Find ("/GameGUI").GetComponent (typeof(GameGUI)) as GameGUI;
			gamegui.ShowRebornPanel();
		}
	}
	
	private void GameReborn()
	{
		// With no revives left, the panel is skipped and play goes straight to the result scene.
		if(maxRebornCount <= 0)
		{
			OnGameSceneReplayClick();	
			return;
		}
		
		GameEventManager.TriggerGamePause();
		if( this.gamegui!=null )
		{
			StartCoroutine(RebornCoroutine());
		}else
		{
			gamegui = GameObject.Find ("/GameGUI").GetComponent (typeof(GameGUI)) as GameGUI;
			gamegui.ShowRebornPanel();
		}
		
		GameState.iCurrentState=GameState.GAMESTATE_PAUSED;
		
		//Caching Time
		oldTimeScale = Time.timeScale;
		oldFixedDeltaTime = Time.fixedDeltaTime;
		
		//the game is currently using timeScale for speed.
		Time.timeScale = 0;
		// Multiplying by the just-zeroed scale sets fixedDeltaTime to 0, so physics stops along
		// with time.
		Time.fixedDeltaTime *= Time.timeScale;
	}
	
	private IEnumerator RebornCoroutine()
	{
		// Real time is polled because timeScale is often 0 here, which would stall a
		// WaitForSeconds.
		float startTime = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup-startTime < 0.5f)
		{
			yield return null;
		}
		gamegui.ShowRebornPanel();
	}
	
	private void GotoRewardScene()
	{
	}

	public void OnCongraAchieved()
	{
		// Only makes sure the GUI is cached; no panel is shown here.
		if( this.gamegui != null )
		{
		}else
		{	
			gamegui = GameObject.Find ("/GameGUI").GetComponent (typeof(GameGUI)) as GameGUI;
		}
		//Caching Time
		oldTimeScale = Time.timeScale;
		oldFixedDeltaTime = Time.fixedDeltaTime;
		
		//the game is currently using timeScale for speed.
		Time.timeScale = 0;
		Time.fixedDeltaTime *= Time.timeScale;
		GameState.iCurrentState=GameState.GAMESTATE_PAUSED;
	}

	/// <summary>
	/// Callback to OnPauseButtonClick() of AlertDialog
	/// </summary>
	public void OnPauseButtonClick(){
		SoundManager.PlaySfxClickButton();
		if( gamegui == null )
		{
			gamegui = GameObject.Find ("/GameGUI").GetComponent (typeof(GameGUI)) as GameGUI;
		}
		// The pause panel is skipped while bLibaoShowed is set, but time is frozen either way.
		if (!gamegui.bLibaoShowed) {
			gamegui.ShowPausePanel ();			
		} else {
		}
		//Caching Time, unless time is already stopped and cached by an earlier pause
		if (Time.timeScale > 0) {
			// Without this guard a second pause would overwrite the cache with 0, and the next
			// resume would leave the game frozen.
			oldTimeScale = Time.timeScale;
			oldFixedDeltaTime = Time.fixedDeltaTime;
		}
		
		//the game is currently using timeScale for speed.
		Time.timeScale = 0;
		Time.fixedDeltaTime *= Time.timeScale;
		GameState.iCurrentState=GameState.GAMESTATE_PAUSED;
	}
	
	/// <summary>
	/// Freezes time like the other pause paths; OnTutorialResume undoes it from the same cache.
	/// </summary>
	public void OnTutorialPause(){
		//Caching Time
		oldTimeScale = Time.timeScale;
		oldFixedDeltaTime = Time.fixedDeltaTime;
		
		//the game is currently using timeScale for speed.
		Time.timeScale = 0;
		Time.fixedDeltaTime *= Time.timeScale;
		GameState.iCurrentState=GameState.GAMESTATE_PAUSED;
	}
	/// <summary>
	/// Restores whatever the latest pause cached, then fires the resume event.
	/// </summary>
	public void OnTutorialResume(){
		//recover TimeScale
		Time.timeScale = oldTimeScale;
		Time.fixedDeltaTime = oldFixedDeltaTime;
		GameState.iCurrentState=GameState.GAMESTATE_RESUMED;
		GameEventManager.TriggerGameResume();
	}
	
	/// <summary>
	/// Callback to OnContinueButtonClick() of AlertDialog
	/// </summary>
	public void OnContinueButtonClick(){
		//Start pause dismiss animation
		if( this.gamegui!=null )
		{
			// Time is not restored here; OnPauseDismissFinished does that once it runs with the
			// state set to RESUMED below.
			gamegui.DismissPausePanel();
		}else
		{
			gamegui = GameObject.Find ("/GameGUI").GetComponent (typeof(GameGUI)) as GameGUI;
			gamegui.DismissPausePanel();
		}
		GameState.iCurrentState=GameState.GAMESTATE_RESUMED;
		GameEventManager.TriggerGameResume();
	}
	
	public void OnRestartButtonClick(){
		Debug.Log("OnRestartButtonClick");
		if( this.gamegui!=null )
		{
			gamegui.DismissPausePanel();
		}else
		{
			gamegui = GameObject.Find ("/GameGUI").GetComponent (typeof(GameGUI)) as GameGUI;
			gamegui.DismissPausePanel();
		}
		// OVER makes OnPauseDismissFinished reset time and reload the endless scene instead of
		// resuming.
		GameState.iCurrentState=GameState.GAMESTATE_OVER;
	}

	public void OnReplayBtnClick(){
		Debug.Log("OnReplayBtnClick");
		if( this.gamegui!=null )
		{
			gamegui.DismissRebornPanel();
		}else
		{
			gamegui = GameObject.Find ("/GameGUI").GetComponent (typeof(GameGUI)) as GameGUI;
			gamegui.DismissRebornPanel();
		}
		GameState.iCurrentState=GameState.GAMESTATE_OVER;
		// Fires the GameOver event for every listener, this class's own GameOver handler included.
		GameEventManager.TriggerGameOver();
	}
	
	public void OnRebornBtnClick(){
        SoundManager.PlaySfxClickButton();
		Debug.Log("OnRebornBtnClick");
		
		// Only an exact zero counts here, while GameReborn treats any value up to zero as
		// exhausted.
		if(maxRebornCount == 0)
		{
			OnGameSceneReplayClick();	
			return;
		}

        // The two strings carry the names of the success and failure handlers below.
        AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.Reborn, "GameLogic|OnRebornPaySucess|105", "GameLogic|OnRebornPayFailed|105");
	}
	
	public void OnRebornPaySucess(){
		if( this.gamegui!=null )
		{
			gamegui.DismissRebornPanel();
		}else
		{
			gamegui = GameObject.Find ("/GameGUI").GetComponent (typeof(GameGUI)) as GameGUI;
			gamegui.DismissRebornPanel();
		}
		OnRebornDismissFinished();
		GameState.iCurrentState=GameState.GAMESTATE_RESUMED;
		GameEventManager.TriggerGameResume();
		
		//采用游戏内购买一条命
		GameData.rebornPurchasePerGame += 1;
		// Revives the runner through the platform manager, as a coroutine running on this
		// component.
		StartCoroutine (platformManager.GetComponent<PlatformGenerator> ().RunnerReborn ());
		Debug.Log("OnRebornPaySucess" +  GameData.rebornPurchasePerGame);
		// Uses up one of the three revives.
		maxRebornCount--;
		
	}
	
	/// <summary>
	/// The payment parameter is ignored; a failed payment ends the run at the result scene.
	/// </summary>
	public void OnRebornPayFailed(string param){
		OnGameSceneReplayClick();	
	}
	
	/// <summary>
	/// Like OnRestartButtonClick, but for the reborn panel: it dismisses that panel and marks the
	/// run OVER.
	/// </summary>
	public void OnRebornButtonClick(){
		Debug.Log("OnRestartButtonClick");
		if( this.gamegui!=null )
		{
			gamegui.DismissRebornPanel();
		}else
		{
			gamegui = GameObject.Find ("/GameGUI").GetComponent (typeof(GameGUI)) as GameGUI;
			gamegui.DismissRebornPanel();
		}
		GameState.iCurrentState=GameState.GAMESTATE_OVER;
	}
	
	
	public void OnRebornDismissFinished(){
		OnPauseDismissFinished();
	}

	/// <summary>
	/// Callback to OnPauseDismissFinished() of AlertDialog
	/// </summary>
	public void OnPauseDismissFinished(){
		// Any state other than RESUMED or OVER leaves time and scene untouched.
		if (GameState.iCurrentState == GameState.GAMESTATE_RESUMED) {	
			//回复原先计时
			Time.timeScale = oldTimeScale;
			Time.fixedDeltaTime = oldFixedDeltaTime;
			gamegui.DisableRebornPanel ();
		}else if (GameState.iCurrentState == GameState.GAMESTATE_OVER) {
			//进入菜单前恢复计时
			//this is OK, regardless what the scale is
			float invScale = 1.0f / oldTimeScale;
			Time.timeScale = 1;
			Time.fixedDeltaTime = invScale * oldFixedDeltaTime;
			Debug.Log ("time scale"+Time.timeScale+"fixedDeltaTime:"+Time.fixedDeltaTime);
			GameEventManager.UnregisterAll ();
			Application.LoadLevel ("EndlessScene");	
			
		}
	}

	public void OnMainMenuClick() {
		Application.LoadLevel("MainMenu");
	}
	
	/// <summary>
	/// Switches to endless mode and goes through the Loading scene, leaving the target scene name
	/// in GameState.preloadLevelName.
	/// </summary>
	public void OnMainScenePlayClick(){

		GameState.iCurrentScreenId=GameState.GAMESCREEN_GAME;
		GameState.isAdventureMode=false;

		Application.LoadLevel ("Loading");
		GameState.preloadLevelName = "EndlessScene";
	}
	
	public void OnGameSceneReplayClick(){
        SoundManager.PlaySfxClickButton();
		// Sets time back the same way as the OVER branch of OnPauseDismissFinished.
		float invScale = 1.0f / oldTimeScale;
		Time.timeScale = 1;
		Time.fixedDeltaTime = invScale * oldFixedDeltaTime;
		
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("dismiss","reborn");
		TalkingDataGA.OnEvent ("closereborn",dic);

		// Invoke runs on scaled time, so the 0.1 s delay only elapses because timeScale was reset
		// to 1 above.
		Invoke("GameSceneTanchu",0.1f);
	}
	
	public void GameSceneTanchu ()
	{
		GameState.iCurrentScreenId=GameState.GAMESCREEN_RESULT;
		Application.LoadLevel ("ResultScene");
	}
	
	public void OnGameSceneMenuBtnClick(){
		// The coroutine's WaitForSeconds also uses scaled time, and it advances only because the
		// lines below set timeScale back to 1 in this same call.
		StartCoroutine(GameSceneMainMenuClickEx());
		SoundManager.PlaySfxClickButton();
		//Resume the time scale
		float invScale = 1.0f / oldTimeScale;
		Time.timeScale = 1;
		Time.fixedDeltaTime = invScale * oldFixedDeltaTime;
		Debug.Log ("time scale"+Time.timeScale+"fixedDeltaTime:"+Time.fixedDeltaTime);
		GameEventManager.UnregisterAll ();
		
	}
	
	private IEnumerator GameSceneMainMenuClickEx() {
		yield return new WaitForSeconds(0.1f);
		GameState.iCurrentScreenId=GameState.GAMESCREEN_MAIN;
		Application.LoadLevel ("Loading");
		GameState.preloadLevelName = "MainScene";
	}

	/// <summary>
	/// Starts the street screen directly, without the Loading scene.
	/// </summary>
	public void OnPlayClick(){
		GameState.iCurrentScreenId=GameState.GAMESCREEN_STREET;
		Application.LoadLevel ("EndlessScene");
	}

	
	public void OnMarketButtonClick(){
		GameState.iCurrentScreenId=GameState.GAMESCREEN_MAIN;
		MainSceneUI.bShopFromJiesuan=true;
		Application.LoadLevel ("MainScene");
	}
	
	/// <summary>
	/// Settings and confirm both load MainScene with the main screen id, the same as the market
	/// button without its shop flag.
	/// </summary>
	public void OnSettingButtonClick(){
		GameState.iCurrentScreenId=GameState.GAMESCREEN_MAIN;
		Application.LoadLevel ("MainScene");
	}
	
	public void OnConfirmButtonClick(){
		GameState.iCurrentScreenId=GameState.GAMESCREEN_MAIN;
		Application.LoadLevel ("MainScene");
	}
	
	public void OnUpgradeButtonClick(){
	}
	

	
	/// <summary>
	/// Each character button spawns one named prefab, sets Runner.id to that same name and hides
	/// the panel; Teacher is spawned only from here, not from GenerateRandomCharacter.
	/// </summary>
	public void onDaiDaiClick(){
		StartCoroutine (this.InitCharacter ("Slowpoke"));
		Runner.id="Slowpoke";
		gamegui.ShowHideCharactorPanel (false);	
	}
	
	public void onCrqClick(){
		StartCoroutine (this.InitCharacter ("StrongPig"));
		Runner.id="StrongPig";
		gamegui.ShowHideCharactorPanel (false);	
	}
	
	public void onTeacherClick(){
		StartCoroutine (this.InitCharacter ("Teacher"));
		Runner.id="Teacher";
		gamegui.ShowHideCharactorPanel (false);	
	}
	
	/// <summary>
	/// Spawns the GGBond prefab.
	/// </summary>
	public void onZZXClick(){
		StartCoroutine (this.InitCharacter ("GGBond"));
		Runner.id="GGBond";
		gamegui.ShowHideCharactorPanel (false);	
	}
	
	public void onBobiClick(){
		StartCoroutine(this.InitCharacter("Bobe"));
		Runner.id="Bobe";
		gamegui.ShowHideCharactorPanel (false);
	}
	
	public void onFeifeiClick(){
		StartCoroutine(this.InitCharacter("Feifei"));
		Runner.id="Feifei";
		gamegui.ShowHideCharactorPanel (false);
	}


    void OnTransitionComplete()
    {
        Debug.Log("recieve message from EMTransition");
    }

    /// <summary>
    /// Subscribed in Start to GameTransitionComplete; it only logs.
    /// </summary>
    void GameTransitionComplete()
    {
        Debug.Log("GameTransitionComplete from EMTransition");
    }
	
	/// <summary>
	/// Loads Resources/Characters/&lt;name&gt;, places the instance at
	/// RunnerPosConfig.dungeonStartPos on every screen, waits a frame and then triggers GameStart.
	/// A missing prefab only logs a warning, so no GameStart follows and the run never starts.
	/// </summary>
	private IEnumerator InitCharacter(string name) {
		Object prefab = Resources.Load("Characters/" + name);
		
		if (prefab != null) {
			GameObject go = (GameObject)Instantiate(prefab);		
			go.transform.position = RunnerPosConfig.dungeonStartPos;
			yield return new WaitForSeconds(0);
			GameEventManager.TriggerGameStart();
			prefab = null;
		} else {
			Debug.LogWarning("Character prefab which is named " + name + " can be found.");
		}
	}
}
