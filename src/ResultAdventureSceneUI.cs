/*
 * Runs the adventure result screen: Start picks the victory or fail panel from
 * GameState.isAdventrueLevelDone, works out and saves a 1–3 star rating on a win, logs the stage,
 * and starts a coroutine that tweens the panel's parts in and plays sounds. Update and CountNumber
 * together count the shown score up as digit sprites, which InitVsScore or InitFailScore lay out
 * again on each step. Victory buttons stay locked until ShowVictoryPanel sets bEnableBtnClick;
 * they then advance the level and reload through the Loading scene via GameState.preloadLevelName.
 * Purchases go out through AnyPaySDK with a numeric code in the callback string, and OnPaySuccess
 * maps that code back to a reward.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class ResultAdventureSceneUI : MonoBehaviour {
  public Transform       victoryPanel;
  public Transform       failPanel;

  private GameObject     uiRoot;

  public GameObject      caidaiParticle;
  public GameObject      starParticle;
  public GameObject      guangshuParticle;

  /// <summary>
  /// Digit sprites for the fail panel, filled left to right by InitFailScore; vdigits below is the
  /// victory panel's set, used by InitVsScore.
  /// </summary>
  public UISprite[]      digits;
  public UISprite[]      vdigits;

  private Transform      vLolipopBg;
  private Transform      vLeftStar;
  private Transform      vMidStar;
  private Transform      vRightStar;
  private Transform      vTitle;
  private Transform      vCloud;
  private Transform      vFinalScore;
  private Transform      vEggContainer;
  private Transform      vLolipopContainer;
  private Transform      vReplayBtn;
  private Transform      vNextBtn;
  private Transform      vHead;

  private Transform      fTitle;
  private Transform      fTips;
  private Transform      fContinueBtn;
  private Transform      fUpgradeBtn;
  private Transform      fTipImage;

  string                 score;
  /// <summary>
  /// Must stay in step with score: the layout methods loop over score.Length and read scorechars by
  /// the same index, so every place that changes score rebuilds this array right after.
  /// </summary>
  public  char[]         scorechars;
  private int            iScoreNum;

  //动态显示分数用------------------------------------
  private int countNumberStart;  
  /// <summary>
  /// Count-up state shared by CountNumber and Update: the shown value moves from start to end in
  /// countNumberStep steps, one step each countNumberInterval seconds.
  /// </summary>
  private int countNumberEnd;  
  private int countNumberStep;  
  /// <summary>
  /// Minus one means no count is running, and Update skips the whole block; zero or more is the
  /// step index reached so far.
  /// </summary>
  private int countNumberStepIdx = -1;  
  private float countNumberTick;  
  private float countNumberInterval;

  /// <summary>
  /// Stays false on the fail path; on the victory path it turns true only at the end of
  /// ShowVictoryPanel, so the Replay and Next handlers ignore clicks made while the panel is still
  /// animating.
  /// </summary>
  private bool bEnableBtnClick = false;

  //-----------------------------------------------------------------------------
  void Start () {
    iScoreNum = (int)GameData.GoldSum;

    // The text starts as three zeros, so the digit layouts have three characters to draw until a
    // count replaces it.
    score = "000";

    scorechars = score.ToCharArray();

    int starNum = 1;
    // Both branches switch on the matching panel and particles, start that panel's intro coroutine
    // and send one stage log; the fail branch also hides guangshuParticle until ShowFailpanel
    // turns it on.
    if (GameState.isAdventrueLevelDone) {
      // The child transforms must be looked up here, before ShowVictoryPanel starts, because that
      // coroutine tweens them.
      InitVsPanel ();
      caidaiParticle.SetActive (true);
      starParticle.SetActive (true);
      victoryPanel.gameObject.SetActive (true);
      failPanel.gameObject.SetActive (false);

      int win = 1; //==1赢，==0输，不记半胜半负

      starNum = Random.Range (1, 4);
      // Whatever Random.Range returned, the rating starts from 1 here, and only the two checks
      // below can raise it.
      starNum = 1;

      //计算星星数，收集到的宝石可多可少的
      int temp = 0;
      Debug.Log("icurrentlevel = " + AdventureLevelData.iCurrentLevel);
      // Requirement tables are read at iCurrentLevel - 1, so levels count from 1. Reaching the gem
      // target gives two stars.
      if ( GameData.GemPerGame >= AdventureLevelData.levelStarReq[AdventureLevelData.iCurrentLevel -1] ) //吃到宝石数
      {
        {
          starNum = 2;
        }
      }
      
      // This check does not depend on the gem check, so meeting the monster target alone gives
      // three stars; e.g. few gems but enough monsters still sets starNum to 3.
      if ( GameData.MonsterNum >= AdventureLevelData.levelMonsterReq[AdventureLevelData.iCurrentLevel -1] ) //怪兽数量
      {
        {
          starNum = 3;
        }
      }

      // The rating is saved before the intro coroutine starts, so it is stored even if the player
      // leaves during the animation.
      AdventureLevelData.SaveLevelStar (AdventureLevelData.iCurrentLevel, starNum);

      StartCoroutine(ShowVictoryPanel (starNum));

      // The stats object is looked up by name on each call; the only difference between the two
      // log calls is the third and fourth arguments, 1 and starNum on a win and 0 and 0 on a loss.
      LogClientConnect lc = GameObject.Find ("StatsForCompany").GetComponent <LogClientConnect> ();

      lc.LogStage(AdventureLevelData.iCurrentLevel, 0, 1, starNum, GameData.RMBPayed, GameState.iCurrentCharacter, PlayerConfig.iCurUsedPet);
    } else {
      InitFsPanel ();
      caidaiParticle.SetActive (false);
      starParticle.SetActive (true);
      guangshuParticle.SetActive (false);
      victoryPanel.gameObject.SetActive (false);
      failPanel.gameObject.SetActive (true);

      int win = 0; //==1赢，==0输，不记半胜半负

      StartCoroutine(ShowFailpanel ());

      LogClientConnect lc = GameObject.Find ("StatsForCompany").GetComponent <LogClientConnect> ();

      lc.LogStage(AdventureLevelData.iCurrentLevel, 0, 0, 0, GameData.RMBPayed, GameState.iCurrentCharacter, PlayerConfig.iCurUsedPet);
    }

    //------------------------------------------------------------------

    CharacterAttribute character = PlayerConfig.GetCharacter (GameState.iCurrentCharacter);
    PetAttribute pet = PlayerConfig.GetPet (PlayerConfig.iCurUsedPet);

    int test_boost = Random.Range (20, 300); //加速力场秒数
    int test_shield = Random.Range (3, 30); //护盾次数
    int test_jetpack = Random.Range (20, 300);
    int test_magnet = Random.Range (20, 300);
    int test_shorten = Random.Range (20, 300);
    int test_mutipleX = Random.Range (1, 4);
  }

  //-----------------------------------------------------------------------------
  private void InitVsPanel () {
    // Paths are relative to victoryPanel; FindChild returns null for a missing child, and the
    // later tweens and sprite changes on that field would then fail.
    vTitle = victoryPanel.FindChild ("Title");
    vLeftStar = victoryPanel.FindChild ("Title/LeftStar");
    vMidStar = victoryPanel.FindChild ("Title/MidStar");
    vRightStar = victoryPanel.FindChild ("Title/RightStar");
    vEggContainer = victoryPanel.FindChild ("Egg Container");
    vLolipopContainer = victoryPanel.FindChild ("Lolipop Container");
    vReplayBtn = victoryPanel.FindChild ("Button Panel/Replay Button");
    vNextBtn = victoryPanel.FindChild ("Button Panel/Next Button");
  }

  //-----------------------------------------------------------------------------
  private void InitFsPanel () {
    // Same lookup for the fail panel; ShowFailpanel tweens every field set here except fTips'
    // siblings it does not name.
    fTitle = failPanel.FindChild ("Fail Title");
    fTips = failPanel.FindChild ("Tips");
    fContinueBtn = failPanel.FindChild ("Continue Button");
    fUpgradeBtn = failPanel.FindChild ("Upgrade Button");
    fTipImage = failPanel.FindChild ("TipImage");
  }

  //-----------------------------------------------------------------------------
  void Update () {
    // Steps happen on time, not on every frame: deltaTime builds up in countNumberTick, and a step
    // runs once it reaches countNumberInterval, after which the tick restarts at zero.
    if ( countNumberStepIdx >= 0 )
    {
      float val = Time.deltaTime;
      countNumberTick += val;
      if ( countNumberTick >= countNumberInterval ) 
      { 
        countNumberTick = 0;  
        countNumberStepIdx++;
        if ( countNumberStepIdx <= countNumberStep ) 
        { 
          // Each value is interpolated and rounded; e.g. start 0, end 100, step 20 gives
          // round(Lerp(0, 100, 5/20)) = 25 at step 5.
          score = Mathf.RoundToInt( Mathf.Lerp (countNumberStart, countNumberEnd, (1.0f * countNumberStepIdx) /  countNumberStep)).ToString();
        } 
        else
        {
          // Once the index passes countNumberStep the count stops, the exact end value is shown,
          // and the win or fail sound plays a single time.
          countNumberStepIdx = -1;
          score = countNumberEnd.ToString();
          
          if ( GameState.isAdventrueLevelDone )
          {
            SoundManager.PlaySfxAdventureSuccess ();
          }
          else
          {
            SoundManager.PlaySfxAdventureFail ();
          }
        }
        
        
        // The char array is rebuilt from the new text and the digits are laid out again on every
        // step, not only at the end.
        scorechars = score.ToCharArray();
        
        if ( GameState.isAdventrueLevelDone ) {
          InitVsScore ();
        } else {
          InitFailScore ();
        }
      }
    }
  }

  //-----------------------------------------------------------------------------
  void OnDestroy () {
    
  }
  
  //-----------------------------------------------------------------------------
  public void CountNumber (int start, int end, int step )
  {
    countNumberStart = start;
    countNumberEnd = end;
    countNumberStep = step;
    // With equal start and end there is nothing to count, so the end value is stored and the
    // digits are not laid out here. With step 0 and different values, the first tick moves the
    // index to 1, which is past 0, so the end value shows at once.
    if ( start != end )
    {
      countNumberStepIdx = 0; 
      countNumberTick = 0.0f;
      // Fixed at 0.05 s per step; e.g. 20 steps take about one second plus frame jitter.
      countNumberInterval = 0.05f;
      score = start.ToString();
      scorechars = score.ToCharArray();
      if ( GameState.isAdventrueLevelDone ) {
        // The start value is drawn right away, so the first frame does not show stale digits
        // before the first tick.
        InitVsScore ();
      } else {
        InitFailScore ();
      }
    }
    else
    {
      countNumberStepIdx = -1;
      score = end.ToString();
      scorechars = score.ToCharArray();
    }
  }
  
  //-----------------------------------------------------------------------------
  private void InitFailScore () {
    //init number pic size
    int totalWidth = 0;
    for (int i = 0; i < digits.Length; i++) {
      // Every digit slot is switched on first, and slots past the text length are switched off
      // again in the last branch.
      digits [i].transform.gameObject.SetActive (true);
      if (i < score.Length) {
        // The sprite name is "num_" plus the character, and the sprite is resized to its atlas
        // size, so digits can have different widths.
        digits [i].spriteName = "num_" + scorechars [i];
        int width = digits [i].GetAtlasSprite ().width;
        int height = digits [i].GetAtlasSprite ().height;
        digits [i].SetDimensions (width, height);
        totalWidth += width;
        // Each digit adds its width less 5, since neighbours are set to overlap by 5 units in the
        // placement pass below.
        totalWidth -= 5;
      } else if ( i == score.Length - 1 ) {
        digits [i].spriteName = "num_" + scorechars [i];
        int width = digits [i].GetAtlasSprite ().width;
        int height = digits [i].GetAtlasSprite ().height;
        digits [i].SetDimensions (width, height);
        totalWidth += width;
      } else {
        digits [i].gameObject.SetActive (false);
      }
    }

    // Centres the row: the first digit's centre is half its width right of -totalWidth/2, using
    // integer division. E.g. three digits 30 wide: totalWidth = 3 × 25 = 75, -75/2 = -37, start =
    // -37 + 15 = -22.
    float start = (-totalWidth ) / 2 + digits [0].GetAtlasSprite ().width / 2;
    float cur = start;
    for (int i = 0; i < score.Length; i++) {
      if (digits [i].enabled) {
        if (i == 0) {
          Vector3 pos = digits [i].transform.localPosition;
          pos.x = cur;
          digits [i].transform.localPosition = pos;
          cur = pos.x;
        } else {
          Vector3 pos = digits [i].transform.localPosition;
          // Each next centre is half the previous width plus half this width right of the last,
          // less the 5-unit overlap; with 30-wide digits: -22 + 15 - 5 + 15 = 3, then 28.
          pos.x = cur + digits [i - 1].GetAtlasSprite ().width / 2 - 5 + digits [i].GetAtlasSprite ().width / 2;
          digits [i].transform.localPosition = pos;
          cur = pos.x;
        }
      }
    }
  }
  
  //-----------------------------------------------------------------------------
  private void InitVsScore () {
    //init number pic size
    int totalWidth = 0;
    // Same layout as InitFailScore but for the victory digits and with no overlap, so totalWidth
    // is the plain sum of the widths.
    for (int i = 0; i < vdigits.Length; i++) {
      vdigits [i].transform.gameObject.SetActive (true);
      if (i < score.Length) {
        vdigits [i].spriteName = "num_" + scorechars [i];
        int width = vdigits [i].GetAtlasSprite ().width;
        int height = vdigits [i].GetAtlasSprite ().height;
        vdigits [i].SetDimensions (width, height);
        totalWidth += width;
      } else if ( i == score.Length - 1 ) {
        vdigits [i].spriteName = "num_" + scorechars [i];
        int width = vdigits [i].GetAtlasSprite ().width;
        int height = vdigits [i].GetAtlasSprite ().height;
        vdigits [i].SetDimensions (width, height);
        totalWidth += width;
      } else {
        vdigits [i].gameObject.SetActive (false);
      }
    }
    
    // E.g. three digits 30 wide: totalWidth 90, start = -45 + 15 = -30, and the step below places
    // the rest at 0 and 30, centred on zero.
    float start = (-totalWidth ) / 2 + vdigits [0].GetAtlasSprite ().width / 2;
    float cur = start;
    for (int i = 0; i < score.Length; i++) {
      if (vdigits [i].enabled) {
        if (i == 0) {
          Vector3 pos = vdigits [i].transform.localPosition;
          pos.x = cur;
          vdigits [i].transform.localPosition = pos;
          cur = pos.x;
        } else {
          Vector3 pos = vdigits [i].transform.localPosition;
          pos.x = cur + vdigits [i - 1].GetAtlasSprite ().width / 2 + vdigits [i].GetAtlasSprite ().width / 2;
          vdigits [i].transform.localPosition = pos;
          cur = pos.x;
        }
      }
    }
  }
  //-----------------------------------------------------------------------------
  private IEnumerator ShowVictoryPanel (int star) {
    //display effect
    yield return new WaitForSeconds (0.2f);
    SoundManager.PlayAdventureVicSound ();

    TweenParms param1 = new TweenParms ();
    // Every tween here uses TimeScaleIndependentUpdate, so it moves even when Time.timeScale is
    // changed.
    param1.Prop ("localPosition", new Vector3 (-42, 0, 0)).Ease (EaseType.EaseOutBack).UpdateType (UpdateType.TimeScaleIndependentUpdate);
    HOTween.To (vTitle, 0.6f, param1);

    TweenParms param8 = new TweenParms ();
    // The egg and lollipop containers wait 1.1 s, so they slide in after the 0.6 s title tween has
    // ended.
    param8.Prop ("localPosition", new Vector3 (-125, -120, 0)).Ease (EaseType.EaseOutBack, 0.9f, HOTween.defEasePeriod).Delay (1.1f).UpdateType (UpdateType.TimeScaleIndependentUpdate);
    HOTween.To (vEggContainer, 0.3f, param8);

    TweenParms param9 = new TweenParms ();
    param9.Prop ("localPosition", new Vector3 (50, -120, 0)).Ease (EaseType.EaseOutBack, 0.9f, HOTween.defEasePeriod).Delay (1.1f).UpdateType (UpdateType.TimeScaleIndependentUpdate);
    HOTween.To (vLolipopContainer, 0.3f, param9);
    
    // Stars fill left to right; a value outside 1–3 leaves all three sprites as they are.
    if (star == 1) {
      vLeftStar.GetComponent <UISprite> ().spriteName = "vs_star_yellow";
      vMidStar.GetComponent <UISprite> ().spriteName = "vs_star_gray";
      vRightStar.GetComponent <UISprite> ().spriteName = "vs_star_gray";
    }
    else if (star == 2) {
      vLeftStar.GetComponent <UISprite> ().spriteName = "vs_star_yellow";
      vMidStar.GetComponent <UISprite> ().spriteName = "vs_star_yellow";
      vRightStar.GetComponent <UISprite> ().spriteName = "vs_star_gray";
    }
    else if (star == 3) {
      vLeftStar.GetComponent <UISprite> ().spriteName = "vs_star_yellow";
      vMidStar.GetComponent <UISprite> ().spriteName = "vs_star_yellow";
      vRightStar.GetComponent <UISprite> ().spriteName = "vs_star_yellow";
    }
    
    // Counting from the start, the light beam appears at about 0.6 s, the success or fail sound at
    // 1.4 s, and clicks unlock at 2.2 s.
    yield return new WaitForSeconds (0.4f);
    guangshuParticle.SetActive (true); //display 

    yield return new WaitForSeconds (0.8f);

    if ( GameState.isAdventrueLevelDone ) {
      SoundManager.PlaySfxAdventureSuccess ();
    }
    else
    {
      SoundManager.PlaySfxAdventureFail ();
    }

    yield return new WaitForSeconds (0.8f);

    if (GameState.isAdventrueLevelDone) {
      // This is the only place that sets the flag, so Replay and Next stay locked until the
      // victory animation has played to this point.
      bEnableBtnClick = true;
    }

    uiRoot = GameObject.Find ("UI Root"); 
    // The Fanpai Panel prefab is loaded from Resources and added under the object named "UI Root",
    // which must exist in the scene.
    NGUITools.AddChild (
      uiRoot, 
      (GameObject)Resources.Load ("UI/AdventureResultScene/Fanpai Panel")
      );
  }

  //-----------------------------------------------------------------------------
  private IEnumerator ShowFailpanel () {
    yield return new WaitForSeconds (0.2f);
    SoundManager.PlayAdventureFailSound ();

    TweenParms param1 = new TweenParms ();
    // The fail parts come in in three waves: the title at once, both buttons after 0.3 s, then the
    // tips text and image after 0.6 s.
    param1.Prop ("localPosition", new Vector3 (0, 10, 0)).Ease (EaseType.EaseOutBack).UpdateType (UpdateType.TimeScaleIndependentUpdate);
    HOTween.To (fTitle, 0.4f, param1);

    TweenParms param2 = new TweenParms ();
    param2.Prop ("localPosition", new Vector3 (-115, -190, 0)).Ease (EaseType.EaseOutBack, 0.9f, HOTween.defEasePeriod).Delay (0.3f).UpdateType (UpdateType.TimeScaleIndependentUpdate);
    HOTween.To (fContinueBtn, 0.35f, param2);

    TweenParms param3 = new TweenParms ();
    param3.Prop ("localPosition", new Vector3 (115, -190, 0)).Ease (EaseType.EaseOutBack, 0.9f, HOTween.defEasePeriod).Delay (0.3f).UpdateType (UpdateType.TimeScaleIndependentUpdate);
    HOTween.To (fUpgradeBtn, 0.35f, param3);

    TweenParms param4 = new TweenParms ();
    param4.Prop ("localPosition", new Vector3 (0, -130, 0)).Ease (EaseType.EaseOutBack, 0.9f, HOTween.defEasePeriod).Delay (0.6f).UpdateType (UpdateType.TimeScaleIndependentUpdate);
    HOTween.To (fTips, 0.35f, param4);

    TweenParms param5 = new TweenParms ();
    param5.Prop ("localPosition", new Vector3 (0, -90, 0)).Ease (EaseType.EaseOutBack, 1, HOTween.defEasePeriod).Delay (0.6f).UpdateType (UpdateType.TimeScaleIndependentUpdate);
    HOTween.To (fTipImage, 0.4f, param5);

    yield return new WaitForSeconds (0.8f);
    guangshuParticle.SetActive (true); //display 
    if ( GameState.isAdventrueLevelDone ) {
      SoundManager.PlaySfxAdventureSuccess ();
    }
    else
    {
      SoundManager.PlaySfxAdventureFail ();
    }
    yield return new WaitForSeconds (0.5f);
  }

  //-----------------------------------------------------------------------------
  public void BuyLibao (int index) {
    SoundManager.PlaySfxClickButton ();
    Debug.Log ("Buy libao " + index);
    // The callback is a pipe-separated string that ends in a numeric code, 115 to 120 by pack;
    // OnPaySuccess reads that code back from the id it gets. An index matching none of the packs
    // makes no payment call.
    string callback = "GameGUI|OnPaySuccess|";
    if (index == LibaoAttribute.LIBAO_SUPER) {
      AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.SuperUnlockBags, callback + 115, string.Empty);
    }
    else if (index == LibaoAttribute.LIBAO_RES) {
      AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.ResourceBags, callback + 116, string.Empty);
    }
    else if (index == LibaoAttribute.LIBAO_XINSHOU) {
      AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.XinShouBags, callback + 117, string.Empty);
    }
    else if (index == LibaoAttribute.LIBAO_SHOUCHONG) {
      AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ShouChongBags, callback + 118, string.Empty);
    }
    else if (index == LibaoAttribute.LIBAO_PETS) {
      AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PetsBags, callback + 119, string.Empty);
    }
    else if (index == LibaoAttribute.LIBAO_POWERUPS)
    {
        AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PowerBags, callback + 120, string.Empty);
    }
  }
  //-----------------------------------------------------------------------------
  private void OnPaySuccess (string id) {
    Debug.Log ("OnPaySuccess " + id);
    // Codes are matched by substring in a fixed order, 115 to 120 then 111, and only the first
    // match is used; an id with none of them does nothing.
    if (id.Contains ("115")) {
      LibaoAttribute libao = LibaoConfig.GetLibao (LibaoAttribute.LIBAO_SUPER);
      libao.OnLibaoRecieved ();
    }
    else if (id.Contains ("116")) {
      LibaoAttribute libao = LibaoConfig.GetLibao (LibaoAttribute.LIBAO_RES);
      libao.OnLibaoRecieved ();
    }
    else if (id.Contains ("117")) {
      LibaoAttribute libao = LibaoConfig.GetLibao (LibaoAttribute.LIBAO_XINSHOU);
      libao.OnLibaoRecieved ();
    }
    else if (id.Contains ("118")) {
      LibaoAttribute libao = LibaoConfig.GetLibao (LibaoAttribute.LIBAO_SHOUCHONG);
      libao.OnLibaoRecieved ();
    }
    else if (id.Contains ("119")) {
      LibaoAttribute libao = LibaoConfig.GetLibao (LibaoAttribute.LIBAO_PETS);
      libao.OnLibaoRecieved ();
    }
    else if (id.Contains ("120")) {
        LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_POWERUPS);
        libao.OnLibaoRecieved();
    }
    else if (id.Contains ("111")) {
      // Code 111 comes from UpgradeBtnClickEx: it unlocks the current character, sets it to its
      // top level, refreshes its attributes for that level and saves before the level is
      // restarted.
      CharacterAttribute character = PlayerConfig.GetCharacter (GameState.iCurrentCharacter);
      character.isLocked = false;
      character.curLevel = character.maxLevel;
      PlayerConfig.GetCharacterAttribute (GameState.iCurrentCharacter, character.maxLevel);
      PlayerConfig.SaveCharactersConfig ();
      // Application.LoadLevel takes effect at the end of the frame, so setting preloadLevelName on
      // the next line still happens before the Loading scene starts.
      Application.LoadLevel ("Loading");
      GameState.preloadLevelName = "NewGuanka";
    }
  }

  //-----------------------------------------------------------------------------
  public void OnContinueBtnClick () {
    SoundManager.PlaySfxClickButton ();
    StartCoroutine(ContinueBtnClickEx());
  }
  
  //-----------------------------------------------------------------------------
  private IEnumerator ContinueBtnClickEx () {
    // The 0.3 s wait gives the click sound time to play before the scene is replaced.
    yield return new WaitForSeconds (0.3f);

    int trunkId = AdventureLevelData.iCurrentLevel;
    // The same level and scene are set again, so Continue replays the level just failed.
    AdventureLevelData.SetLevel (trunkId, AdventureLevelData.iCurrentScene);

    // The mission name is "GK" plus the level number, e.g. "GK7".
    TDGAUtils.GetInstance().OnMissionBegin("GK" + trunkId);
    Application.LoadLevel ("Loading");
    GameState.preloadLevelName = "NewGuanka";
  }

  //-----------------------------------------------------------------------------
  public void OnUpgradeBtnClick () {
    SoundManager.PlaySfxClickButton ();
    StartCoroutine(UpgradeBtnClickEx());
  }

  //-----------------------------------------------------------------------------
  private IEnumerator UpgradeBtnClickEx () {
    yield return new WaitForSeconds (0.05f);

    string callback = "GameGUI|OnPaySuccess|";
    // Uses code 111, which OnPaySuccess treats as the full character upgrade.
    AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.MaxUpgrade, callback + 111, string.Empty);
  }

  //-----------------------------------------------------------------------------
  public void OnVsReplayBtnClick () {
    // Clicks before the victory animation has finished, or on the fail path, are dropped.
    if ( !bEnableBtnClick ) return;

    int iMaxGuanka = GameData.MaxGuanka;

    // The handler moves the level index forward. Past MaxGuanka it is clamped back, e.g. 24 + 1 =
    // 25 > 24 gives 24; otherwise the highest reached level is raised and saved when it grows.
    int guankaAfterInc = ++AdventureLevelData.iCurrentLevel;
    if (guankaAfterInc > iMaxGuanka) {
      AdventureLevelData.iCurrentLevel = iMaxGuanka;
    } else if (GameData.iCurrentMaxGuanka < guankaAfterInc) {
      GameData.iCurrentMaxGuanka = guankaAfterInc;
      GameData.SavePlayerInfo ();
    }

    SoundManager.PlaySfxClickButton ();
    StartCoroutine(VsReplayBtnClickEx());
  }
  
  //-----------------------------------------------------------------------------
  private IEnumerator VsReplayBtnClickEx () {
    yield return new WaitForSeconds (0.3f);
    
    Application.LoadLevel ("Loading");
    GameState.preloadLevelName = "NewGuanka";
  }
  
  //-----------------------------------------------------------------------------
  public void OnVsNextBtnClick () {
    if ( !bEnableBtnClick ) return;

    int iMaxGuanka = GameData.MaxGuanka;

    // One scene id for each block of four levels, so six entries cover levels 1–24.
    int [] sceneLists = {1, 6, 2, 5, 3, 4};

    int guankaAfterInc = ++AdventureLevelData.iCurrentLevel;
    // At the last level the index is set back to the max and the Replay handler runs; it moves
    // forward and clamps again, so the level stays at the max and NewGuanka is loaded.
    if (guankaAfterInc > iMaxGuanka) {  //close to the end
      AdventureLevelData.iCurrentLevel = iMaxGuanka;
      this.OnVsReplayBtnClick ();  //进行一次replay逻辑
      return;
    }
    else
    {
      int guanka = guankaAfterInc - 1;
      // Levels move on in blocks of four, e.g. moving to level 9: (9 - 1) / 4 = 2 gives
      // sceneLists[2] = 2, while levels 5–8 use scene 6.
      int sceneState = guanka / 4;
      AdventureLevelData.SetLevel (guankaAfterInc, sceneLists[sceneState]);
    }

    SoundManager.PlaySfxClickButton ();

    // The unlock progress is saved only when the new level is past the stored highest, so
    // replaying early levels does not lower it.
    if (GameData.iCurrentMaxGuanka < guankaAfterInc) {
      GameData.iCurrentMaxGuanka = guankaAfterInc;
      GameData.SavePlayerInfo ();
    }


    StartCoroutine(VsNextBtnClickEx());
  }
  
  //-----------------------------------------------------------------------------
  private IEnumerator VsNextBtnClickEx () {
    yield return new WaitForSeconds (0.3f);
    
    Application.LoadLevel ("Loading");
    // Unlike the Replay path, which goes to NewGuanka, this goes through Loading to EndlessScene.
    GameState.preloadLevelName = "EndlessScene";
  }
}
