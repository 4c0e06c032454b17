/*
 * Runs the end-of-run result screen. Awake finds the UI nodes by name and works out the final
 * score and candy reward from the run totals and the active bonuses. It then saves the reward,
 * achievement and daily-task progress, and logs the run. Start resets the time scale and runs a
 * timed coroutine: panels slide in, effects appear, Update counts the score digits up to the final
 * value, bonus rows are revealed one after another, and the buttons appear, then become clickable.
 * The fields score and scorechars are shared: both must change before InitFinalScore lays out the
 * digit sprites again. Gift-pack purchases pass a callback string whose numeric tag OnPaySuccess
 * matches to grant the pack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class ResultUI : MonoBehaviour {
	
	GameObject performScoreNode;
	GameObject performScoreL;
	GameObject jueseBufNode;
	GameObject petBufNode;
	GameObject advenNode;
	GameObject activityNode;
	GameObject kaijuNode;
	GameObject bufWidgetNode;
	
	GameObject lolipopNode;
	GameObject lolipopNumL;
	GameObject historyTopNode;
	GameObject historyTopScoreL;
	GameObject bufTotalScoreL;
	
	/// <summary>
	/// InitTextFields sets these flags, and ShowBufScore reads them to decide which bonus rows to
	/// light up and in what order.
	/// </summary>
	bool bUseCharacterBuf;
	bool bUsePetBuf;
	bool bUseAdvenBuf;
	bool bUseActivityBuf;
	bool bUseKaijuBuf;
	bool bUseKaijuScoreBuf;
	bool bUseKaijuLoliBuf;
	
	float scoreCharBuf;
	float scorePetBuf;
	float scoreAdvenBuf;
	float scoreActivityBuf;
	float scoreKaijuBuf;
	
	/// <summary>
	/// Bonus points per source, each equal to GoldSum times that source's rate. ShowBufScore and
	/// its invoked helpers truncate them to int and show them as "+n" labels.
	/// </summary>
	float scoreChar;
	float scorePet;
	float scoreAdven;
	float scoreActivity;
	float scoreKaiju;
	
	float performScore;
	float bufTotalScore;
	
	GameObject redtile;
	GameObject finalScore;
	GameObject lolipopTitle;
	GameObject crownTitle;
	GameObject marketButton;
	GameObject settingButton;
	GameObject confirmButton;
	GameObject upgradeButton;
	Transform scoreBonusLabel;
	Transform lolipopNumLabel;
	GameObject starLeft1;
	GameObject starLeft2;
	GameObject starLeft3;
	GameObject starRight1;
	GameObject starRight2;
	GameObject starRight3;
	GameObject starRight4;
	
	
	GameObject guang;
	GameObject guangdian;
	GameObject guangdian1;
	GameObject caidai_you;
	GameObject caidai_zuo;
	GameObject caidai;
	GameObject xingxing;
	/// <summary>
	/// A value of -1 means no count-up is running, so Update returns at once. CountNumber sets it
	/// to 0 to start, and Update advances it once per interval.
	/// </summary>
	int countNumberStepIdx = -1;
	GameObject marketButtonParticle;
	GameObject settingButtonParticle;
	Transform lolipopBonusLabel;
 	/// <summary>
 	/// Digit sprites for the final score, in left-to-right order. There must be at least as many as
 	/// the longest score string, because the layout loop in InitFinalScore indexes this array by
 	/// character position.
 	/// </summary>
 	public UISprite[] digits;
 	/// <summary>
 	/// Text of the score currently shown. Whoever changes it must also rebuild scorechars, because
 	/// InitFinalScore takes its sprite names from scorechars.
 	/// </summary>
 	string score;
 	char[] scorechars;
	GameObject lolipopBar;
	GameObject goldeggBar;
	GameObject energyBar;
	
	/// <summary>
	/// One object per playable character, indexed by GameState.iCurrentCharacter. That value must
	/// be a valid index or Awake throws.
	/// </summary>
	public GameObject[] characterArray;
		#region Attribute
		/// <summary>
		/// Stays false until ButtonBreath runs, about 5.2 s into EnterResultScene. Every click
		/// handler checks it, and each leave-the-scene coroutine sets it back to false.
		/// </summary>
		private bool bEnableClick;
		
		/// <summary>
		/// Final score, truncated from the float in InitTextFields. It is the end value of the
		/// count-up, the number sent to the log, and the value compared with the history best.
		/// </summary>
		private int iScoreNum;
		
		private float advenScoreBuf;
		
		/// <summary>
		/// Count-up settings written by CountNumber and read by Update: the start and end values,
		/// the number of steps, the time gathered since the last step, and the seconds between
		/// steps.
		/// </summary>
		int countNumberStart;
		int countNumberEnd;
		int countNumberStep;
		float countNumberTick;
		float countNumberInterval;
		int breathTime;
		#endregion
	
	/// <summary>
	/// Looks up every node by its exact scene name. GameObject.Find skips inactive objects, so the
	/// glow, ribbon and star effects must be active at load; they are hidden here and switched on
	/// later by ShowEffect.
	/// </summary>
	private void Awake()
	{
		redtile = GameObject.Find("Red Tile");
		finalScore = GameObject.Find("FinalScoreGroup");
		lolipopTitle = GameObject.Find("Lolipop Title");
		marketButton = GameObject.Find("Market Button");
		confirmButton = GameObject.Find("Confirm Button");
		upgradeButton = GameObject.Find("Upgrade Button");
		crownTitle = GameObject.Find("Title Crown");
		
		lolipopBar = GameObject.Find("Lolipop");
		goldeggBar = GameObject.Find("Goldegg");
		energyBar = GameObject.Find("Energy");
		// These bar labels show the totals from before this run, because InitTextFields adds the
		// run's candy afterwards. They are refreshed again only in OnPaySuccess.
		lolipopBar.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = ""+GameData.LolipopNum;
		goldeggBar.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = ""+GameData.GoldEggNum;
		energyBar.transform.FindChild("Energy Number").GetComponent<UILabel>().text = ""+GameData.EnergyNum;
		
		historyTopNode = GameObject.Find("History Top Score Title");
		historyTopScoreL = historyTopNode.transform.FindChild("Score").gameObject;
		performScoreNode = GameObject.Find( "Performance Title" );
		performScoreL = performScoreNode.transform.FindChild( "Score" ).gameObject;
		bufWidgetNode = GameObject.Find( "Buf Score Part" );
		jueseBufNode = bufWidgetNode.transform.FindChild( "Juese title" ).gameObject;
		petBufNode = bufWidgetNode.transform.FindChild( "Pet title" ).gameObject;
		advenNode = bufWidgetNode.transform.FindChild( "Adven title" ).gameObject;
		activityNode = bufWidgetNode.transform.FindChild( "Activity title" ).gameObject;
		kaijuNode = bufWidgetNode.transform.FindChild( "Kaiju title" ).gameObject;
		bufTotalScoreL = bufWidgetNode.transform.FindChild( "Score" ).gameObject;
		
		guang = GameObject.Find("guang");
		guangdian = GameObject.Find("guangdian");
		guangdian1 = GameObject.Find("guangdian_1");
		caidai = GameObject.Find("caidai");
		xingxing = GameObject.Find("xingxing");
		guang.SetActive(false);
		guangdian.SetActive(false);
		guangdian1.SetActive(false);
		caidai.SetActive(false);
		xingxing.SetActive(false);
		
		// Hides every character model, then shows only the one used in this run.
		for(int i=0; i<characterArray.Length; i++){
			characterArray[i].SetActive(false);
		}
		characterArray[GameState.iCurrentCharacter].SetActive(true);
		
		// Must come after the lookups above, because it writes into the labels found here.
		InitTextFields();
	}
	
	
	/// <summary>
	/// Computes the run's score and candy, writes the labels, and saves rewards and progress. It
	/// runs once from Awake, so each load of this scene adds the reward and counters again.
	/// </summary>
	private void InitTextFields()
	{
		CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		PetAttribute pet = PlayerConfig.GetPet (PlayerConfig.iCurUsedPet);
		
		bUseCharacterBuf = true;
		bUsePetBuf = false;
		bUseKaijuBuf = false;
		bUseActivityBuf = false;
		bUseAdvenBuf = true;
		bUseKaijuScoreBuf = false;
		bUseKaijuLoliBuf = false;
		
		// The pet counts as a score bonus only when its score rate is above zero. The character
		// and adventure bonuses are always on.
		if (pet.curScorebuf > 0) {
			bUsePetBuf = true;
		}
		
		// Adventure bonus grows by 1% for every 4 levels reached. For example, iCurrentMaxGuanka 9
		// gives 9/4 = 2 by integer division, so (2+1)*0.01 = 0.03.
		int levelGroups = GameData.iCurrentMaxGuanka / 4;
		advenScoreBuf = (levelGroups+1)*0.01f;
		
		// Total score rate from character, pet and adventure. For example, 0.05 + 0.05 + 0.03 =
		// 0.13.
		float scoreBuf = character.curScoreBuf + pet.curScorebuf + advenScoreBuf;
		float lolipopBuf = character.curLolipopBuf + pet.curLolipopbuf;
		
		PowerupItemAttribute pai_zhufu = PlayerConfig.GetPowerupItem (PowerupItemAttribute.POWERUP_ZHUFU);
		// The blessing powerup applies to one result only: its bUse flag is cleared here in the
		// same step that turns the bonus on.
		if (pai_zhufu != null && pai_zhufu.bUse) {
			pai_zhufu.bUse = false;
			bUseKaijuBuf = true;
		}
		// The blessing's value goes either to the candy rate or to the score rate, depending on
		// its bufType. Only the score kind gets its own bonus row amount.
		if (bUseKaijuBuf && pai_zhufu.bufType == PowerupItemAttribute.POWERUP_ZHUFU_LOLIPOP) {
			bUseKaijuLoliBuf = true;
			lolipopBuf += pai_zhufu.bufValue;
		}
		else if (bUseKaijuBuf && pai_zhufu.bufType == PowerupItemAttribute.POWERUP_ZHUFU_SCORE) {
			bUseKaijuScoreBuf = true;
			scoreBuf += pai_zhufu.bufValue;
			scoreKaijuBuf = pai_zhufu.bufValue;
		}
		
		// Distance points are the rounded distance times 10. For example, 12.4 rounds to 12,
		// giving 120.
		int distance = Mathf.RoundToInt(GameData.distancePerGame) * 10;
		
		// Only the gold is scaled by the bonus rate; distance is added flat. For example, GoldSum
		// 200 at rate 0.13 with 120 distance gives 200*1.13+120 = 346. Candy then follows from
		// that score, e.g. 346*0.1*1.2 = 41.52 with ratio 0.1 and candy rate 0.2.
		float tempScore = GameData.GoldSum * (1 + scoreBuf) + distance;
		float tempLolipop = tempScore * GameData.ratioScoreCandy * (1 + lolipopBuf);
		
		// Bonus-only part of the score, 200*0.13 = 26 in the example above, shown as "+26".
		bufTotalScore = GameData.GoldSum * scoreBuf;
		int bts = (int)bufTotalScore;
		bufTotalScoreL.GetComponent<UILabel>().text = "+" + bts;
		
		Debug.Log("distance " + GameData.distancePerGame);
		// The performance label shows only the distance points, not the gold.
		performScoreL.GetComponent<UILabel>().text = (distance).ToString();
		
		if (bUseCharacterBuf) {
			scoreCharBuf = character.curScoreBuf;

			scoreChar = GameData.GoldSum * scoreCharBuf;
		}
		
		if (bUsePetBuf) {
			scorePetBuf = pet.curScorebuf;
			scorePet = GameData.GoldSum * scorePetBuf;
		}
		
		if (bUseAdvenBuf) {
			scoreAdven = GameData.GoldSum * advenScoreBuf;
		}
		
		if (bUseActivityBuf) {
		}
		
		if (bUseKaijuScoreBuf) {
			scoreKaiju = GameData.GoldSum * scoreKaijuBuf;
		}
		
		iScoreNum = (int)tempScore;
		// The digits start at "1000", which matches the starting value EnterResultScene later
		// passes to CountNumber, so the display does not jump when counting begins.
		this.score = "1000";
		scorechars = this.score.ToCharArray();
		
		//init final sore position
		InitFinalScore();
		
		
		lolipopNumLabel = lolipopTitle.transform.FindChild("Score");
		
		// The cast truncates, so 41.52 becomes 41 candies. The same number is added to the saved
		// total and to the candy achievement and daily task.
		int lolipopNum = (int)(tempLolipop);
		lolipopNumLabel.GetComponent<UILabel>().text = string.Format("{0:d}", lolipopNum);
		GameData.LolipopNum += lolipopNum;
		GameData.SavePropsInfo();
		AchievementsAttribute achGetCandy = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_LOLIPOP);
		achGetCandy.currentCount += lolipopNum;
		achGetCandy.SaveAttribute();
		AchievementsAttribute achPlayGames = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_PLAY_GAMES);
		achPlayGames.currentCount++;
		achPlayGames.SaveAttribute();
		AchievementsAttribute achKillMonster = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_KILL_MONSTER);
		achKillMonster.currentCount += GameData.MonsterNum;
		achKillMonster.SaveAttribute();
		DailyTaskAttribute dtPlayGames = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_PLAY_GAMES);
		// Daily tasks are updated only when GetDailyTask returns one; a null result skips that
		// task.
		if (dtPlayGames != null) {
			dtPlayGames.currentCount++;
			dtPlayGames.SaveAttribute();
		}
		DailyTaskAttribute dtGetCandy = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_LOLIPOP);
		if (dtGetCandy != null) {
			dtGetCandy.currentCount += lolipopNum;
			dtGetCandy.SaveAttribute();
		}
		DailyTaskAttribute dtKillMonster = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_KILL_MONSTER);
		if (dtKillMonster != null) {
			dtKillMonster.currentCount += GameData.MonsterNum;
			dtKillMonster.SaveAttribute();
		}
		
		
		// These three flags are used only in the log call below; the powerups' bUse values are
		// read but left unchanged.
		bool bUseExtraBlood = false;
		bool bUseKaijuChongci = false;
		bool bUseDieChongci = false;
 		PowerupItemAttribute pic_extrablood = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
		if (pic_extrablood.bUse == true) {
			bUseExtraBlood = true;
			Debug.Log("bUseExtraBlood is true");
		}
		PowerupItemAttribute pic_kaijuchongci = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
		if (pic_kaijuchongci.bUse == true) {
			bUseKaijuChongci = true;
			Debug.Log("bUseKaijuChongci is true");
		}
		PowerupItemAttribute pic_sichongci = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
		if (pic_sichongci.bUse == true) {
			bUseDieChongci = true;
			Debug.Log("bUseDieChongci is true");
		}
		
		LogClientConnect logclient = GameObject.Find("StatsForCompany").GetComponent<LogClientConnect>();
		// Before this line the field holds the realtime at the start of the run; afterwards it
		// holds the run length. For example, 305.9 - 120.5 = 185.4 s, logged as 185.
		GameData.timePerEndlessGame = Time.realtimeSinceStartup - GameData.timePerEndlessGame;
		logclient.LogEndless((long)(GameData.timePerEndlessGame), iScoreNum, 
			GameData.iRMBPayedPerGame, GameData.RMBPayed, GameState.iCurrentCharacter, PlayerConfig.iCurUsedPet,
			(bUseKaijuBuf?1:0), (bUseExtraBlood?1:0),
			(bUseKaijuChongci?1:0), (bUseDieChongci?1:0));
		//if has break history score
		if (iScoreNum > GameData.historyScore) 
		{
				// Only a strictly higher score replaces the record. The history label is written
				// only in that case, so otherwise it keeps whatever the scene sets.
				GameData.historyScore = iScoreNum;
			
			GameData.SaveHistoryScore();
			historyTopScoreL.GetComponent<UILabel>().text = "" + GameData.historyScore;
		}
	}
	
	/// <summary>
	/// Lays out the digit sprites for the text in scorechars, centred on x = 0. The first loop sets
	/// each sprite's name and size and sums the widths; sprites beyond the text length are hidden.
	/// The second loop places each digit half its own width plus half the previous digit's width to
	/// the right of the one before.
	/// </summary>
	private void InitFinalScore()
	 {
		int totalWidth = 0;
		 for( int i = 0; i < digits.Length; ++i )
		 {
		 	digits[i].gameObject.SetActive(true);
		 	if( i < score.Length )
		 	{
				// Sprite names follow the pattern "num_" plus the digit character, so the atlas
				// needs sprites num_0 to num_9.
				digits[i].spriteName = "num_"+scorechars[i];
				int twidth = digits[i].GetAtlasSprite().width;
				int theight = digits[i].GetAtlasSprite().height;
				digits[i].SetDimensions(twidth, theight);
				totalWidth += twidth;
			}
			else if (i == score.Length-1)
			{
				digits[i].spriteName = "num_"+scorechars[i];
				int twidth = digits[i].GetAtlasSprite().width;
				int theight = digits[i].GetAtlasSprite().height;
				digits[i].SetDimensions(twidth, theight);
				totalWidth += twidth;
			}
			else
			{
				digits[i].gameObject.SetActive(false);
			}
		 }
		 
		 // Integer division. For widths 30, 20 and 30 the total is 80, so the first centre is -40
		 // + 15 = -25, the second -25 + 15 + 10 = 0, and the third 0 + 10 + 15 = 25.
		 float pos = -totalWidth/2 + digits[0].GetAtlasSprite().width/2;
		 float lastpos = pos;
		 for( int i = 0; i < score.Length; ++i)
		 {
		 	if( digits[i].enabled )
		 	{
				if( i == 0 )
				{
		 			Vector3 digitPos = digits[i].transform.localPosition;
		 			digitPos.x = lastpos;
		 			digits[i].transform.localPosition = digitPos;
		 			lastpos = digitPos.x;
		 		}
		 		else
		 		{
		 			Vector3 digitPos = digits[i].transform.localPosition;
					digitPos.x = lastpos + digits[i-1].GetAtlasSprite().width/2 + digits[i].GetAtlasSprite().width/2;
		 			digits[i].transform.localPosition = digitPos;
		 			lastpos = digitPos.x;
		 		}
		 	}
		 }
		 
	 }
	
	/// <summary>
	/// Resets time to normal speed and the physics step to 0.02 s. WaitForSeconds in the coroutines
	/// depends on timeScale, so the timeline below runs at real speed even if the run ended slowed
	/// or paused.
	/// </summary>
	void Start()
	{
		CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		PetAttribute pet = PlayerConfig.GetPet (PlayerConfig.iCurUsedPet);
		
		int scoreAddNum = Random.Range (20, 300);
		int charatersAddNum = Random.Range (3, 30);
		int petAddNum = Random.Range (3, 30);
		int kaijuAddNum = Random.Range (3, 30);
		int lolipopAddNum = Random.Range (30, 300);
		int historyTopMark = Random.Range (2000, 40000);
		
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = 0.02f;
		
		StartCoroutine (EnterResultScene ());
	}
	
	/// <summary>
	/// Moves the count-up forward once every countNumberInterval seconds. The tick resets to 0
	/// instead of carrying the leftover time over, so on slow frames the count takes slightly
	/// longer.
	/// </summary>
	private void Update()
	{
		if( countNumberStepIdx < 0 )
			return;
		
		float tick = Time.deltaTime;
		countNumberTick += tick;
		if( countNumberTick >= countNumberInterval )
		{
			countNumberTick = 0;
			countNumberStepIdx++;
			if( countNumberStepIdx <= countNumberStep )
			{
				// Linear step toward the end value. For example, start 1000, end 3000, step 5 of
				// 20 gives 1000 + 2000*0.25 = 1500.
				score = Mathf.RoundToInt(Mathf.Lerp(countNumberStart, countNumberEnd, 1f * countNumberStepIdx / countNumberStep)).ToString();
			}
			else
			{
				// One interval after the last step, the count stops, the exact end value is shown,
				// and the result sound plays. With 20 steps at 0.05 s this takes about 1.05 s.
				countNumberStepIdx = -1;
				score = countNumberEnd.ToString();
				SoundManager.PlaySfxResultDlg();
			}
			
			scorechars = score.ToCharArray();

			InitFinalScore();
		}
	}
	
	/// <summary>
	/// Destroys the "UI Root" object and frees assets no longer referenced when this screen goes
	/// away.
	/// </summary>
	private void OnDestroy()
	{
		GameObject go = GameObject.Find("UI Root");
		Destroy(go);
		go = null;
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Starts a count-up from start to end in step increments, or shows end at once when the two
	/// are equal. A step of 0 with different values would divide by zero in Update's Lerp fraction.
	/// </summary>
	public void CountNumber( int start, int end, int step )
	{
		// initialize character array display
		countNumberStart = start;
		countNumberEnd = end;
		countNumberStep = step;
		if( start != end )
		{
			// Resets the tick and sets a 0.05 s interval, then draws the start value at once so
			// the first frame is correct.
			countNumberStepIdx = 0;
			countNumberTick = 0;
			countNumberInterval = .05f;
			
			score = start.ToString();
		  	scorechars = score.ToCharArray();
			InitFinalScore();
		}
		else
		{
			countNumberStepIdx = -1;
			
			// In this branch the text fields are updated but InitFinalScore is not called, so the
			// sprites change only on the next layout.
			score = end.ToString();
		  	scorechars = score.ToCharArray();
		}
	}
	
	/// <summary>
	/// Timeline from scene start: 1.0 s the panels slide in; 1.5 s the effects coroutine starts and
	/// shows the effects at 3.8 s; 2.0 s the score count-up and bonus rows begin; 4.0 s the buttons
	/// pop in; 5.2 s the upgrade button pulses and clicks are enabled. After that a gift-pack panel
	/// may open.
	/// </summary>
	IEnumerator EnterResultScene()
	{
		yield return new WaitForSeconds(1.0f);
		//play result scene music
		ShowTitleAndScore();
		SoundManager.PlayResultSceneSound();
		yield return new WaitForSeconds(0.5f);
		ShowStars();
		
		// The count starts at 1000, the same value InitTextFields showed first, and ends at
		// iScoreNum. If iScoreNum is below 1000 it counts down.
		yield return new WaitForSeconds(0.5f);
		
		// start count number
		CountNumber( 1000, iScoreNum, 20 );
		SoundManager.PlaySfxScoreAnim();
		// show buffs score
		ShowBufScore();
		
		yield return new WaitForSeconds(2.0f);
		ShowButtons();
		yield return new WaitForSeconds(1.2f);
		ButtonBreath();
		
		// When the build flag is false, only the first ID returned is checked. The pets and
		// resource packs always open the panel; the other two open only while one of their two
		// characters is still locked.
		if (!GameState.isXiaomiBuild) {
			GameObject uiroot = GameObject.Find("UI Root");
			
			int[] id = LibaoConfig.GetLibaoIDForMainScene();
			if( id[0] == LibaoAttribute.LIBAO_PETS )
			{
				GameObject panelObj = NGUITools.AddChild(uiroot, (GameObject)Resources.Load("UI/Libao Panel"));
				
				LibaoPanel libaoPanel = panelObj.GetComponent<LibaoPanel>();
				libaoPanel.SetResultScene(this);
				libaoPanel.SetContent(new int[]{LibaoAttribute.LIBAO_PETS});
			}
			else if( id[0] == LibaoAttribute.LIBAO_RES )
			{
				GameObject panelObj = NGUITools.AddChild(uiroot, (GameObject)Resources.Load("UI/Libao Panel"));
				
				LibaoPanel libaoPanel = panelObj.GetComponent<LibaoPanel>();
				libaoPanel.SetResultScene(this);
				libaoPanel.SetContent(new int[]{LibaoAttribute.LIBAO_RES});
			}
			else if( id[0] == LibaoAttribute.LIBAO_DAIMENG )
			{
				CharacterAttribute ca_feifei = PlayerConfig.GetCharacter(1);
				CharacterAttribute ca_xdd = PlayerConfig.GetCharacter(3);
				if(ca_feifei.isLocked || ca_xdd.isLocked){
					GameObject panelObj = NGUITools.AddChild(uiroot, (GameObject)Resources.Load("UI/Libao Panel"));
					
					LibaoPanel libaoPanel = panelObj.GetComponent<LibaoPanel>();
					libaoPanel.SetResultScene(this);
					libaoPanel.SetContent(new int[]{LibaoAttribute.LIBAO_DAIMENG});
				}
			}
			else if( id[0] == LibaoAttribute.LIBAO_ZHUANGB )
			{
				CharacterAttribute ca_obi = PlayerConfig.GetCharacter(2);
				CharacterAttribute ca_Crq = PlayerConfig.GetCharacter(4);
				if(ca_obi.isLocked || ca_Crq.isLocked){
					GameObject panelObj = NGUITools.AddChild(uiroot, (GameObject)Resources.Load("UI/Libao Panel"));
					
					LibaoPanel libaoPanel = panelObj.GetComponent<LibaoPanel>();
					libaoPanel.SetResultScene(this);
					libaoPanel.SetContent(new int[]{LibaoAttribute.LIBAO_ZHUANGB});
				}
			}
		}
	}
	
	/// <summary>
	/// Starts a purchase for the pack matching index. Each branch appends a numeric tag to the
	/// callback string, and OnPaySuccess later matches that tag. An index with no branch starts no
	/// purchase.
	/// </summary>
	public void BuyLibao( int index )
	{
		SoundManager.PlaySfxClickButton();
		Debug.Log("Buy libao " + index);
		string strBase = "GameGUI|OnPaySuccess|";
		if( index == LibaoAttribute.LIBAO_SUPER )
		{
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.SuperUnlockBags,
				strBase + "115", string.Empty);
		}
		else if( index == LibaoAttribute.LIBAO_RES )
		{
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ResourceBags,
				strBase + "116", string.Empty);
		}
		else if( index == LibaoAttribute.LIBAO_XINSHOU )
		{
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.XinShouBags, 
				strBase + "117", string.Empty);
		}
		else if( index == LibaoAttribute.LIBAO_SHOUCHONG )
		{
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ShouChongBags,
				strBase + "118", string.Empty);
		}
		else if( index == LibaoAttribute.LIBAO_PETS )
		{
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PetsBags,
				strBase + "119", string.Empty);
		}
		else if( index == LibaoAttribute.LIBAO_POWERUPS )
		{
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PowerBags,
				strBase + "120", string.Empty);
		}
		else if( index == LibaoAttribute.LIBAO_DAIMENG )
		{
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.DaimengBags,
				strBase + "121", string.Empty);
		}
		else if( index == LibaoAttribute.LIBAO_ZHUANGB )
		{
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ZhuangbBags,
				strBase + "122", string.Empty);
		}
	}
	
	/// <summary>
	/// Matches the purchase tag by substring in a fixed order and grants the matching pack. The top
	/// bars are then refreshed whatever the tag, including one that matched no branch.
	/// </summary>
	void OnPaySuccess(string id)
	{		
		Debug.Log ("OnPaySuccess " + id);
		if (id.Contains("115"))
		{
			LibaoAttribute lib = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER);
			lib.OnLibaoRecieved();
		}
		else if (id.Contains("116"))
		{
			LibaoAttribute lib = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES);
			lib.OnLibaoRecieved();
		}
		else if (id.Contains("117"))
		{
			LibaoAttribute lib = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_XINSHOU);
			lib.OnLibaoRecieved();
		}
		else if (id.Contains("118"))
		{
			LibaoAttribute lib = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SHOUCHONG);
			lib.OnLibaoRecieved();
		}
		else if (id.Contains("119"))
		{
			LibaoAttribute lib = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);
			lib.OnLibaoRecieved();
		}
		else if (id.Contains("120"))
		{
			LibaoAttribute lib = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_POWERUPS);
			lib.OnLibaoRecieved();
		}
		else if (id.Contains("111")){
			// The max-upgrade purchase unlocks the current character, sets it to its top level,
			// saves the character config, and leaves through the loading scene to the main scene.
			CharacterAttribute character = PlayerConfig.GetCharacter (GameState.iCurrentCharacter);
			character.isLocked = false;
			character.curLevel = character.maxLevel;
			PlayerConfig.GetCharacterAttribute( GameState.iCurrentCharacter, character.maxLevel );
			PlayerConfig.SaveCharactersConfig ();
			Application.LoadLevel ("Loading");
			GameState.preloadLevelName = "MainScene";
		}
		else if (id.Contains("121"))
		{
			LibaoAttribute lib = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_DAIMENG);
			lib.OnLibaoRecieved();
		}
		else if (id.Contains("122"))
		{
			LibaoAttribute lib = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_ZHUANGB);
			lib.OnLibaoRecieved();
		}
		lolipopBar.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = ""+GameData.LolipopNum;
		goldeggBar.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = ""+GameData.GoldEggNum;
		energyBar.transform.FindChild("Energy Number").GetComponent<UILabel>().text = ""+GameData.EnergyNum;
	}
	
	/// <summary>
	/// Lights up each active bonus row 0.5 s after the previous one. The character row shows at
	/// once. The adventure row follows at 0.5 s, the blessing row at 1.0 s if active, and then the
	/// total row at 1.0 s or 1.5 s.
	/// </summary>
	void ShowBufScore()
	{
		int n = 0;
		if (bUseCharacterBuf) {
			jueseBufNode.transform.GetComponent<UISprite>().color = new Color(1,1,1,1);
			jueseBufNode.transform.GetComponent<UISprite>().spriteName = "result_title_char_h";
			GameObject fly = NGUITools.AddChild(jueseBufNode, (GameObject)Resources.Load( "UI/FlyLabel" ));
			int sc = (int)(scoreChar);
			fly.GetComponent<UILabel>().text = "+" + sc;
			fly.GetComponent<FlyFadeLabel>().StartAnimate();
			++n;
		}
		
		if (bUsePetBuf) {
		}
		
		if (bUseAdvenBuf) {
			// Invoke calls by method name, so renaming ShowAdvenBuf or ShowKaijuBuf without
			// changing these strings stops those rows from showing.
			Invoke("ShowAdvenBuf", n*0.5f);
			++n;
		}
		
		if (bUseActivityBuf) {
		}
		
		if (bUseKaijuBuf) {
			Invoke("ShowKaijuBuf", n*0.5f);
			++n;
		}
		
		Invoke("ShowBufTotalScore", n*0.5f);
	}
	
	/// <summary>
	/// Switches the adventure row to its highlighted sprite at full colour and attaches a floating
	/// "+n" label.
	/// </summary>
	void ShowAdvenBuf()
	{
		advenNode.transform.GetComponent<UISprite>().color = new Color(1,1,1,1);
		advenNode.transform.GetComponent<UISprite>().spriteName = "result_title_adven_h";
		GameObject fly = NGUITools.AddChild(advenNode, (GameObject)Resources.Load( "UI/FlyLabel" ));
		int sc = (int)(scoreAdven);
		fly.GetComponent<UILabel>().text = "+" + sc;
		fly.GetComponent<FlyFadeLabel>().StartAnimate();
	}
	
	void ShowKaijuBuf()
	{
		Debug.Log("ShowKaijuBuf");
		kaijuNode.transform.GetComponent<UISprite>().color = new Color(1,1,1,1);
		kaijuNode.transform.GetComponent<UISprite>().spriteName = "result_title_kaiju_h";
		GameObject fly = NGUITools.AddChild(kaijuNode, (GameObject)Resources.Load( "UI/FlyLabel" ));
		int sc = (int)(scoreKaiju);
		fly.GetComponent<UILabel>().text = "+" + sc;
		fly.GetComponent<FlyFadeLabel>().StartAnimate();
	}
	
	/// <summary>
	/// Plays the position tween already set up on the total bonus label, which must carry a
	/// TweenPosition component.
	/// </summary>
	void ShowBufTotalScore()
	{
		bufTotalScoreL.GetComponent<TweenPosition>().enabled = true;
		bufTotalScoreL.GetComponent<TweenPosition>().Play();
	}
	
	/// <summary>
	/// Moves each panel to a fixed local position, not a relative one, with staggered delays of 0,
	/// 0.2, 0.3, 0.4 and 0.4 s. The crown comes in last at 1.2 s with a bounce.
	/// </summary>
	private void ShowTitleAndScore()
	{
		TweenParms tp2 = new TweenParms();
		tp2.Prop( "localPosition", new Vector3( 168f, 115f, 0 ), false ).Ease( EaseType.EaseInOutElastic, HOTween.defEasePeriod ).OnComplete( onRedTileMoveCompelete );
		HOTween.To( redtile.transform, 0.75f, tp2 );
		
		TweenParms tp = new TweenParms();
		tp.Prop( "localPosition", new Vector3( 168f, 48f, 0 ), false ).Ease( EaseType.EaseInOutElastic, HOTween.defEasePeriod ).Delay(0.2f);
		HOTween.To( finalScore.transform, 0.75f, tp );
		
		TweenParms tp1 = new TweenParms();
		tp1.Prop( "localPosition", new Vector3( 132f, 0f, 0 ), false ).Ease( EaseType.EaseInOutElastic, HOTween.defEasePeriod ).Delay(0.3f);
		HOTween.To( performScoreNode.transform, 0.75f, tp1 );
		
		TweenParms tp3 = new TweenParms();
		tp3.Prop( "localPosition", new Vector3( 178f, -138f, 0 ), false ).Ease( EaseType.EaseInOutElastic, HOTween.defEasePeriod ).Delay(0.4f);
		HOTween.To( bufWidgetNode.transform, 0.75f, tp3 );
		
		TweenParms tp5 = new TweenParms();
		tp5.Prop( "localPosition", new Vector3(165f, -145f, 0), false ).Ease( EaseType.EaseInOutElastic, HOTween.defEasePeriod ).Delay(0.4f);
		HOTween.To( lolipopTitle.transform, 0.75f, tp5 );
		
		TweenParms tp6 = new TweenParms();
		tp6.Prop( "localPosition", new Vector3(78f, 185, 0), false ).Ease( EaseType.EaseOutBounce ).Delay(1.2f);
		HOTween.To( crownTitle.transform, 0.75f, tp6 );
	}
	
	void onRedTileMoveCompelete()
	{
	}
	
	/// <summary>
	/// Scales the confirm and upgrade buttons to full size 0.1 s apart. Their starting scale comes
	/// from the scene.
	/// </summary>
	void ShowButtons()
	{
		TweenParms marketParms = new TweenParms();
		marketParms.Prop( "localScale", new Vector3(1, 1, 1), false ).Ease( EaseType.EaseOutElastic ).Delay(0.1f).OnComplete(OnMarketShowComplete);
		
		TweenParms confirmParms = new TweenParms();
		confirmParms.Prop( "localScale", new Vector3(1, 1, 1), false ).Ease( EaseType.EaseOutElastic ).Delay(0.2f);
		HOTween.To(confirmButton.transform, 0.9f, confirmParms);
		
		TweenParms upgradeParms = new TweenParms();
		upgradeParms.Prop("localScale", new Vector3(1, 1, 1), false).Ease(EaseType.EaseOutElastic).Delay(0.3f);
		HOTween.To(upgradeButton.transform, 0.9f, upgradeParms);
	}
	
	/// <summary>
	/// Turns on clicking and starts an endless yoyo pulse on the upgrade button. Loops of -1
	/// repeats the pulse until the scene unloads.
	/// </summary>
	void ButtonBreath()
	{
		if( !bEnableClick )
		{
			bEnableClick = true;
		}
		
		TweenParms breathParms = new TweenParms();
		breathParms.Prop( "localScale", new Vector3(1.1f, 1.05f, 1f), false ).Ease( EaseType.Linear ).Loops(-1, LoopType.YoyoInverse);
		HOTween.To( upgradeButton.transform, 0.6f, breathParms );
	}
	void ShowStars()
	{
		StartCoroutine(ShowEffect());
	}
	/// <summary>
	/// Waits 2.3 s after ShowStars is called, then shows all five effect objects and plays the
	/// fireworks sound.
	/// </summary>
	IEnumerator ShowEffect()
	{
		yield return new WaitForSeconds(2.3f);
		guang.SetActive(true);
		guangdian.SetActive(true);
		guangdian1.SetActive(true);
		caidai.SetActive(true);
		xingxing.SetActive(true);
		SoundManager.PlaySfxFireworks();
	}
	
	void onStarMoveComplete()
	{
		guang.SetActive(true);
		guangdian.SetActive(true);
		guangdian1.SetActive(true);
		caidai.SetActive(true);
		xingxing.SetActive(true);

	}

	void onSettingShowComplete()
	{
	}
	
	void OnMarketShowComplete()
	{
		marketButtonParticle.SetActive(true);
	}
	
	void OnBreathAccumulated()
	{
		// Counts the button's breath cycles; nothing else in this class reads the count.
		breathTime++;
		if (breathTime > 5) {
			
		}
	}
	
	/// <summary>
	/// Ignored until ButtonBreath enables clicks. Then it plays the click sound and leaves after a
	/// short wait.
	/// </summary>
	public void OnConfirmBtnClick()
	{
		if( bEnableClick )
		{
			SoundManager.PlaySfxClickButton();
			StartCoroutine( ConfirmBtnClickEx() );
			
		}
	}
	
	/// <summary>
	/// Starts the max-upgrade purchase tagged "111", which OnPaySuccess handles by unlocking the
	/// current character. No click sound is played here.
	/// </summary>
	public void OnMaxUpgradeClick()
	{
		if( bEnableClick )
		{
			string strBase = "GameGUI|OnPaySuccess|";
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.MaxUpgrade,
			                                       strBase + "111", string.Empty);
		}
	}
	
	/// <summary>
	/// After 0.3 s, sets the screen to main and loads the loading scene, which then goes to the
	/// main scene. Clicks are turned off so the handlers cannot start a second transition.
	/// </summary>
	IEnumerator ConfirmBtnClickEx()
	{
		yield return new WaitForSeconds(0.3f);
		GameState.iCurrentScreenId = GameState.GAMESCREEN_MAIN;
		Application.LoadLevel ("Loading");
		GameState.preloadLevelName = "MainScene";
		bEnableClick = false;
	}
	
	public void OnMarketButtonClick()
	{
		if( bEnableClick )
		{
			SoundManager.PlaySfxClickButton();
			StartCoroutine( MarketButtonClickEx() );
		}
	}
	
	/// <summary>
	/// Sets the shop flag before loading the main scene directly, without the loading scene.
	/// </summary>
	IEnumerator MarketButtonClickEx()
	{
		yield return new WaitForSeconds(0.3f);
		GameState.iCurrentScreenId = GameState.GAMESCREEN_MAIN;
		MainSceneUI.bShopFromJiesuan = true;
		
		Application.LoadLevel ("MainScene");
		bEnableClick = false;
	}
	
	public void OnSettingButtonClick()
	{
		if( bEnableClick )
		{
			SoundManager.PlaySfxClickButton();
			StartCoroutine( SettingButtonClickEx() );
		}
	}
	
	/// <summary>
	/// Same route as the market button but without the shop flag, so the main scene opens normally.
	/// </summary>
	IEnumerator SettingButtonClickEx()
	{
		yield return new WaitForSeconds(0.3f);
		GameState.iCurrentScreenId = GameState.GAMESCREEN_MAIN;
		Application.LoadLevel ("MainScene");
		bEnableClick = false;
	}
}
