/*
 * Runs the in-run HUD: Awake finds panels and buttons by scene name and sets them up for
 * adventure, tutorial or endless mode. Update refreshes the distance, score or gem/monster
 * counters and steps the cooldowns of two consumable-item buttons. FixedUpdate finds the tagged
 * runner and sets the life slider from it, and the click handlers depend on that runner reference.
 * Leaving pause plays HOTween animations that end in a countdown panel, whose last fade resumes
 * play through GameLogic. Purchase results come back to OnPaySuccess/OnPayFail as strings matched
 * by code, and QTE and tutorial events arrive through GameEventManager subscriptions made in
 * Start.
 */
using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;

/// <summary>
/// Every field reached through GameObject.Find or FindChild must exist under that exact name in the
/// scene, or a later dereference throws.
/// </summary>
public class GameGUI : MonoBehaviour 
{
    public GameObject pausePanel;                   //pause面板
    public GameObject rebornPanel;                  //reborn面板
    
    public GameObject redBlood;                     // 边框红色的那个框框
    
    public GameObject scoreGo;                      // 分数
    /// <summary>
    /// Parent of the score label; only endless mode shows it, and Awake moves it into place there.
    /// </summary>
    public GameObject scoreGroup;
    
    public GameObject  pauseBtn;                    //暂停按钮
    public GameObject  bianshenJishiBtn;            //机石变身按钮
    public GameObject  xuepingJishiBtn;             //机石血瓶按钮

    /// <summary>
    /// Holds both item buttons. ShowQtePanel hides it for a QTE and HandleExitQteMode shows it
    /// again.
    /// </summary>
    private GameObject jishiPowerPanel;            
    
    private Transform bianshen_js_h;                //变身机石的高光部分
    private Transform bianshen_js_g;                //变身机石的灰色部分
    private Transform bianshen_js_effect;           //变身机石的特效
    private Transform bianshen_js_price_icon;       //变身机石的价格图标
    private Transform bianshen_js_price_label;      //变身机石的价格标签
    private Transform bianshen_js_count;            //变身机石的数量标签

    private Transform xueping_js_h;                //血瓶机石的高光部分
    private Transform xueping_js_g;                //血瓶机石的灰色部分
    private Transform xueping_js_effect;           //血瓶部分的特效
    private Transform xueping_js_price_icon;       //血瓶部分的价格图标
    private Transform xueping_js_price_label;      //血瓶部分的价格标签
    private Transform xueping_js_count;            //血瓶部分的数量标签
	
    private GameObject pausePanelBg;                //pause面板的背景框
    private GameObject continueBtn;                 //pause面板上Continue按钮
    private GameObject mainMenuBtn;                 //pause面板上MainMenu按钮
    private GameObject shopBtn;                     //pause面板上Shop按钮
    private GameObject libaoBtn;                    //pause面板上特价按钮

    private GameObject rebornPanelBg;               //reborn面板的背景框
    private GameObject rebornBtn;                   //reborn面板上calm就是那个按钮
    private GameObject replayBtn;                   //reborn面板上replay的按钮
    private GameObject rebornTitle;                 //reborn面板上的标题
	
    /// <summary>
    /// Screen-pixel rects that ShouldProcessTouch tests on every touch; InitPauseRect fills in
    /// rectPauseRect during Start.
    /// </summary>
    private Rect rectPauseRect;                     //暂停按钮的位置 x, y, width, height
    private Rect rectBianshenRect;                  //机石变身按钮的位置 x, y, width, height
    private Rect rectXuepingRect;                   //机石血瓶按钮的位置 x, y, width, height

    private GameObject touxiang;                    //角色技能头像
    private string distanceStr;                     //跑的距离的String 

    private UILabel scoreUILabel;                   //分数标签
    private Runner runner;                          //全局的变量 记录角色
    private ActionCtrl actionCtrl;                  //全局的变量 记录行为
	
    public UISprite attackBtn;                      //攻击按钮的 UI精灵
    public UISprite jumpBtn;                        //跳跃按钮的 UI精灵
    public GameObject btnJump;                      //跳跃按钮的物体
    public GameObject btnAttack;                    //攻击按钮的物体
					
    public GameObject lifeProgressBar;              //生命条的物体
    public GameObject distanceGo;                   //距离的物体
    private UILabel  distanceLabel;                 //距离的标签
    
    private GameObject countdownPanel;              //倒数界面的容器
    private Transform  countdownContent;            //倒数内容材料的容器
    private Transform  countdownOutBorder;          //倒数外部框的容器
    private Transform  countdownInnerBorder;        //倒数内部框的容器
    private Transform  countdownNumber3;            //倒数数字3
    private Transform  countdownNumber2;            //倒数数字2
    private Transform  countdownNumber1;            //倒数数字1
    private Transform  countdownSaoguang;           //倒数扫光
	
    private GameObject uiRoot;                      //gameScene中的UIRoot的物体
    private GameObject btnPause;                    //暂停按钮的物体
    private Timer bianshenBtnTimer;                 //机石变身按钮的标记
    private Timer xuepingBtnTimer;                  //机石血瓶按钮的标记

    private int bianshenTimerId;                    //变身当前时间数
    private int xuepingTimerId;                     //血瓶当前时间数

    /// <summary>
    /// SetShouzhi reads TipConfig.guide_tip[guideId - 1], so these ids are 1-based and line up with
    /// that table: GUIDE_ID_JUMP (1) reads entry 0.
    /// </summary>
    public static int GUIDE_ID_JUMP = 1;            //GUIDE_ID_JUMP
    public static int GUIDE_ID_2JUMP_ONE = 2;       //GUIDE_ID_2JUMP_ONE                  
    public static int GUIDE_ID_2JUMP_TWO = 3;       //GUIDE_ID_2JUMP_TWO                  
    public static int GUIDE_ID_ATTACK = 4;          //GUIDE_ID_ATTACK                     
    public static int GUIDE_ID_JUMPATTACK_JUMP = 5; //GUIDE_ID_JUMPATTACK_JUMP             
    public static int GUIDE_ID_JUMPATTACK_ATTACK = 6;//GUIDE_ID_JUMPATTACK_ATTACK         
    public static int GUIDE_ID_CLEARENEMY = 7;      //GUIDE_ID_CLEARENEMY                 
    
    private Transform shouzhiNode;                   //shouzhi的容器
    private Transform shouzhi;                       //指引动画指示手势       
    private Transform shouZhiAttackIcon;             //指引手势图标           
    private Transform shouZhiJumpIcon;               //指引跳跃图标           
    private Transform shouZhiClearIcon;              //指引清场图标           
    private Transform shouzhiXuepingIcon;            //指引血瓶图标           
    private Transform shouzhiTip;                    //指引的文字提示            
    private Transform guideTipContainer;             //游戏中中间的指引说明容器 
    private Transform guideTipLabel;                 //游戏中中间的指引说明文字 
	
    private Transform guankaTipContainer;            // 冒险模式左上角任务的容器
    private Transform guankaTipGemLabel;             // 冒险模式左上角任务的宝石数量
    private Transform guankaTipMonsterLabel;         // 冒险模式左上角任务的怪物数量
    private Transform guankaTipContentLabel;         // 冒险模式左上角任务的内容
	
    private Transform tutorialTipWidget;             // 教学模式的文字说明图片容器
	
    private Transform gemBar;                        // 冒险模式时候上方宝石条
    private Transform monsterBar;                    // 冒险模式时候上方怪物条
    private UILabel  gemBarLabel;                    // 冒险模式时候上方宝石条的数量
    private UILabel  monsterBarLabel;                // 冒险模式时候上方怪物条的数量
    /// <summary>
    /// Required counts kept as strings so Update can build "collected/required" each frame without
    /// reading level data again.
    /// </summary>
    private string   strGemLevelCount;               //冒险模式关卡的宝石数量
    private string   strMonsterLevelCount;           //冒险模式关卡的怪物数量
    private string adventureShapeShiftSprite = string.Empty;                 //Shapeshift在冒险模式下的替换图片
	
    private GameObject qtePanel;                     // Qte 的容器面板
    private GameObject shapeShiftButton;             // shapeShiftButton变身按钮
    /// <summary>
    /// QTE level for the next QTE panel. It starts at 4, goes up by one after each QTE, and
    /// HandleEnterQteMode caps it at 8.
    /// </summary>
    private int qteCount = 4;                        // Qte 的关卡数量

    /// <summary>
    /// The enable flags only pick the lit or gray look in UpdateJishiPanel. The CD flags are what
    /// make the click handlers return early.
    /// </summary>
    private bool bEnableBianshen = false;            //变身是否可用
    private bool bEnableXueping  = false;            //血瓶是否可用
    private bool bInBianshenCD = false;              //是否在静石变身的冷却时间当中
    private bool bInXuepingCD = false;               //是否在静石血瓶的冷却时间当中
    private float bianshenTime = 0f;                 //静石变身的cd时间
    private float xuepingTime = 0f;                    //静石血瓶的cd时间
    /// <summary>
    /// Shared by both items. Every use and every ResetJishi sets it to 10 seconds, so both
    /// cooldowns compare against the same value.
    /// </summary>
    private float coolTime;                          //冷却时间
    private float bianshenTimeOffset = 0f;           //静石变身的偏移时间
    private float xuepingTimeOffset = 0f;              //静石血瓶的偏移时间
    private Vector3 posButton = new Vector3();       //点击的按钮的位置

    /// <summary>
    /// Re-entry guard for ShowTouxiang. CompleteShowTouxiang clears it when the slide-out tween
    /// ends.
    /// </summary>
    private bool  bshowTouxiang = false;            //控制touxiang是否显示 -true显示 -false隐藏


    /// <summary>
    /// Set to true when an item button opens the power-pack panel. DismissPausePanel checks it
    /// before shrinking the libao, continue and main-menu buttons.
    /// </summary>
    public bool  bLibaoShowed = false;             //是否显示超特 

    /// <summary>
    /// Saved by OnShapeShiftBtnClick before it freezes time for a purchase. The pay callbacks for
    /// code "123" restore them.
    /// </summary>
    private float oldTimeScale;                    //隔帧时间
    private float oldFixedDeltaTime;               //每帧时间

    private bool bClearEnemyClick = false;                    //清理怪物是否点击
    private bool bXuepingClick = false;                     //回血是否点击
	
    /// <summary>
    /// The single looping hand tween. SetShouzhi kills it before starting a new one so two loops
    /// never fight over the hand's position.
    /// </summary>
    private Tweener shouzhiTween;                  //指引动画
    /// <summary>
    /// Set when the shapeshift really starts; IsForceShapeShift reports it. bShapeShiftOnce keeps
    /// HandleExitQteMode from bringing the button back after it has been used.
    /// </summary>
    private bool bForceShapeShift = false;         //是否强行Shapeshift
    private bool bShapeShiftOnce = false;          //是否已经Shapeshift

    void Awake()
    {
        uiRoot = GameObject.Find("UI Root");

        pausePanelBg = GameObject.Find("PausePanelBg");
        continueBtn = GameObject.Find("Continue Button");
        mainMenuBtn = GameObject.Find("MainMenu Button");
        shopBtn = GameObject.Find("Shop Button");
        libaoBtn = GameObject.Find("Libao Button");

        rebornPanelBg = GameObject.Find("RebornPanelBg");
        rebornTitle = GameObject.Find("RebornTitle");
        replayBtn = GameObject.Find("Replay Button");
        rebornBtn = GameObject.Find("Reborn Button");
        
        // Found as a child of UI Root rather than by global name, so it resolves even though other
        // objects are looked up by name.
        jishiPowerPanel = uiRoot.transform.FindChild("Jishi Powerup Panel").gameObject;
        touxiang = GameObject.Find("Touxiang");

        shouzhiNode = GameObject.Find("ShouzhiWidget").transform;
        shouzhi = shouzhiNode.FindChild("shouzhi");
        // The guide hand stays hidden until SetShouzhi shows it for a tutorial step.
        shouzhiNode.gameObject.SetActive(false);
        shouZhiAttackIcon = shouzhiNode.FindChild("attack icon");
        shouZhiJumpIcon = shouzhiNode.FindChild("jump icon");
        shouzhiTip = shouzhiNode.FindChild("tip");
        shouZhiClearIcon = shouzhiNode.FindChild("clear icon");
        shouzhiXuepingIcon = shouzhiNode.FindChild("xueping icon");
        
        guankaTipContainer = GameObject.Find("Tip Container").transform;
        guankaTipGemLabel = guankaTipContainer.FindChild("Gem/Label");
        guankaTipMonsterLabel = guankaTipContainer.FindChild("Monster/Label");
        guankaTipContentLabel = guankaTipContainer.FindChild("Tip");

        // Adventure levels are 1-based, so level 1 reads entry 0 of the requirement arrays. The
        // [ffff00]…[-] parts are NGUI color markup that tints only the count. The pulse on the
        // task text runs only in this mode.
        if (GameState.isAdventureMode)
        {
            guankaTipContainer.gameObject.SetActive(true);
            guankaTipGemLabel.GetComponent<UILabel>().text = "收集[ffff00]" + AdventureLevelData.levelStarReq[AdventureLevelData.iCurrentLevel - 1] + "个[-]宝石";
            guankaTipMonsterLabel.GetComponent<UILabel>().text = "击杀[ffff00]" + AdventureLevelData.levelMonsterReq[AdventureLevelData.iCurrentLevel - 1] + "只[-]怪物";
            guankaTipContentLabel.GetComponent<TweenScale>().enabled = true;
        }
        else
        {
            guankaTipContainer.gameObject.SetActive(false);
            guankaTipContentLabel.GetComponent<TweenScale>().enabled = false;
        }
        
        bianshenJishiBtn = GameObject.Find("UI Root/Jishi Powerup Panel/bianshenNode");
        xuepingJishiBtn  = GameObject.Find("UI Root/Jishi Powerup Panel/xuepingNode");
		
        bianshen_js_h = bianshenJishiBtn.transform.FindChild("highlight");
        bianshen_js_g = bianshenJishiBtn.transform.FindChild("gray");
        bianshen_js_effect = bianshenJishiBtn.transform.FindChild("effect");

        xueping_js_h  = xuepingJishiBtn.transform.FindChild("highlight");
        xueping_js_g  = xuepingJishiBtn.transform.FindChild("gray");
        xueping_js_effect  = xuepingJishiBtn.transform.FindChild("effect");


        //diff mode
        gemBar = uiRoot.transform.FindChild("Gem Bar");
        monsterBar = uiRoot.transform.FindChild("Monster Bar");
        gemBarLabel = gemBar.FindChild("Score").GetComponent<UILabel>();
        monsterBarLabel = monsterBar.FindChild("Score").GetComponent<UILabel>();
        //diff mode
        shapeShiftButton = uiRoot.transform.FindChild("Shapeshift Button").gameObject;

        // Picks the shapeshift button art by character index 0–4. Any other index keeps the sprite
        // already set on the button.
        if(GameState.iCurrentCharacter == 0)
        {
            shapeShiftButton.GetComponent<UISprite>().spriteName = "wuling_ui_zzx";
        }
        else if(GameState.iCurrentCharacter == 1)
        {
            shapeShiftButton.GetComponent<UISprite>().spriteName = "wuling_ui_feifei";
        }
        else if(GameState.iCurrentCharacter == 2)
        {
            shapeShiftButton.GetComponent<UISprite>().spriteName = "wuling_ui_bobi";
        }
        else if(GameState.iCurrentCharacter == 3)
        {
            shapeShiftButton.GetComponent<UISprite>().spriteName = "wuling_ui_xdd";
        }
        else if(GameState.iCurrentCharacter == 4)
        {
            shapeShiftButton.GetComponent<UISprite>().spriteName = "wuling_ui_crq";
        }

        // Both branches put the life bar at the same place. Endless mode also lays out score and
        // distance, while adventure mode swaps them for the gem and monster bars.
        if (GameState.isAdventureMode)
        {
            lifeProgressBar.transform.localPosition = new Vector3(80, 232, 0);
            //diff mode
            gemBar.gameObject.SetActive(true);
            monsterBar.gameObject.SetActive(true);

            strGemLevelCount = AdventureLevelData.levelStarReq[AdventureLevelData.iCurrentLevel - 1].ToString();
            strMonsterLevelCount = AdventureLevelData.levelMonsterReq[AdventureLevelData.iCurrentLevel - 1].ToString();
            // Counters start at zero collected. With a requirement of 30 gems the bar first reads
            // "0/30", and Update keeps it current from then on.
            gemBarLabel.text = "0/" + strGemLevelCount;
            monsterBarLabel.text = "0/" + strMonsterLevelCount;
            //diff mode

            distanceGo.SetActive(false);
            lifeProgressBar.SetActive(true);
            scoreGroup.SetActive(false);
            // In adventure mode the shapeshift button stays hidden, and IsInButtonRect treats it
            // as never hit there.
            shapeShiftButton.SetActive(false);
        }
        else
        {
            lifeProgressBar.transform.localPosition = new Vector3(80, 232, 0);
            scoreGroup.transform.localPosition = new Vector3(-45, 228, 0);
            distanceGo.transform.localPosition = new Vector3(-240, 228, 0);

            //diff mode
            gemBar.gameObject.SetActive(false);
            monsterBar.gameObject.SetActive(false);
            //diff mode

            distanceGo.SetActive(true);
            lifeProgressBar.SetActive(true);
            scoreGroup.SetActive(true);
            shapeShiftButton.SetActive(true);
        }
	
        scoreUILabel = scoreGo.GetComponent<UILabel>();
        distanceLabel = distanceGo.transform.FindChild("Score").GetComponent<UILabel>();

        // Sets the default before any tween in this class is created, so tweens made without an
        // explicit update type keep running while Time.timeScale is 0 during pause or payment.
        HOTween.defUpdateType = UpdateType.TimeScaleIndependentUpdate;
		
        pausePanel.SetActive(false);
        rebornPanel.SetActive(false);

        // The tutorial starts with the item buttons hidden. SetShouzhi's clear-enemy step turns
        // both back on.
        if (GameState.isTutorialMode)
        {
            bianshenJishiBtn.SetActive(false);
            xuepingJishiBtn.SetActive(false);
        }

        // Per-run counters. The item click handlers and the power-pack purchase branch of
        // OnPaySuccess add to them during the run.
        GameData.clearUsePerGame = 0;
        GameData.xuepingUsePerGame = 0;
        GameData.rebornPurchasePerGame = 0;
        GameData.powerPackPurchasePerGame = 0;

        if (GameState.iCurrentCharacter == 0)
        {
            touxiang.GetComponent<UISprite>().spriteName = "tanchu_zzx";
        }
        else if (GameState.iCurrentCharacter == 1)
        {
            touxiang.GetComponent<UISprite>().spriteName = "tanchu_feifei";
        }
        else if (GameState.iCurrentCharacter == 2)
        {
            touxiang.GetComponent<UISprite>().spriteName = "tanchu_bobi";
        }
        else if (GameState.iCurrentCharacter == 3)
        {
            touxiang.GetComponent<UISprite>().spriteName = "tanchu_xdd";
        }
        else if (GameState.iCurrentCharacter == 4)
        {
            touxiang.GetComponent<UISprite>().spriteName = "tanchu_crq";
        }
    }

    
    /// <summary>
    /// Makes a new copy of the countdown prefab under UI Root on every call. ResumeGame destroys it
    /// afterwards, so each countdown starts from the prefab's own tween and visibility state.
    /// </summary>
    private void InitCountdownPanel()
    {
        uiRoot = GameObject.Find("UI Root");
        countdownPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Gamescene/CountDownPanel"));
        countdownContent = countdownPanel.transform.FindChild("Content");
        countdownOutBorder = countdownContent.FindChild("OutBorder");
        countdownInnerBorder = countdownContent.FindChild("InnerBorder");
        countdownNumber3 = countdownContent.FindChild("Num3");
        countdownNumber2 = countdownContent.FindChild("Num2");
        countdownNumber1 = countdownContent.FindChild("Num1");
        countdownSaoguang = countdownContent.FindChild("Saoguang");
    }


    /// <summary>
    /// Called once per frame from Update. It sets each item button's look from its enable flag and
    /// steps any running cooldown.
    /// </summary>
    private void UpdateJishiPanel()
    {
       
        if(bEnableBianshen)
        {
            // Enabled look: gray overlay off, glow effect on, rotation tween restarted. Disabled
            // look: the gray overlay sits over the highlight and the effect is off.
            bianshen_js_g.gameObject.SetActive(false);
            bianshen_js_h.gameObject.SetActive(true);
            bianshen_js_effect.gameObject.SetActive(true);
            bianshen_js_effect.GetComponent<TweenRotation>().Play();
        }
        else
        {
            bianshen_js_g.gameObject.SetActive(true);
            bianshen_js_h.gameObject.SetActive(true);
            bianshen_js_effect.gameObject.SetActive(false);
        }

        if(bEnableXueping)
        {
            xueping_js_g.gameObject.SetActive(false);
            xueping_js_h.gameObject.SetActive(true);
            xueping_js_effect.gameObject.SetActive(true);
            xueping_js_effect.GetComponent<TweenRotation>().Play();
        }
        else
        {
            xueping_js_g.gameObject.SetActive(true);
            xueping_js_h.gameObject.SetActive(true);
            xueping_js_effect.gameObject.SetActive(false);
        }
        //静石变身 判断是否在冷却时间当中
        if(bInBianshenCD)
        {
            // Each call adds fixedDeltaTime and removes fixedDeltaTime/10 from the gray fill. With
            // fixedDeltaTime 0.02 it takes 500 calls to reach 10, and the fill drops 0.002 per
            // call from 1 to 0 over those same 500 calls. The step is per rendered frame, not per
            // elapsed second.
            if(bianshenTime < coolTime)
            {
                bianshenTime += Time.fixedDeltaTime;
                bianshen_js_g.GetComponent<UISprite>().fillAmount -= Time.fixedDeltaTime / 10f;
            }
            else
            {
                bInBianshenCD = false;

                // At the end of the cooldown the item count decides the look again. A count of 0
                // leaves the button gray, though clicking it still opens the purchase panel.
                PowerupItemAttribute bianshenItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY);
                if(bianshenItem.count > 0)
                {
                    bEnableBianshen = true;
                }
                else
                {
                    bEnableBianshen = false;
                }

                //not available while the runner is transformed
                if (runner.IsStated(RunnerState.Tiger) || runner.IsStated(RunnerState.Bear) || runner.IsStated(RunnerState.Crane) || runner.IsStated(RunnerState.Monkey) || runner.IsStated(RunnerState.Deer))
                {
                    bEnableBianshen = false;
                }
            }
        }

        if(bInXuepingCD)
        {
            if(xuepingTime < coolTime)
            {
                xuepingTime += Time.fixedDeltaTime;
                xueping_js_g.GetComponent<UISprite>().fillAmount -= Time.fixedDeltaTime/10f;
            }
            else
            {
                bInXuepingCD = false;
                // Same end-of-cooldown rule as the clear item, without the transformed-state
                // check.
                PowerupItemAttribute xuepingItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING);
                if(xuepingItem.count > 0)
                {
                    bEnableXueping = true;
                }
                else
                {
                    bEnableXueping = false;
                }
            }
        }

    }

    void Update()
    {
        if (!GameState.isAdventureMode)
        {
            // The rounded distance is multiplied by 10 and padded to three digits: 4.6 rounds to
            // 5, shows as "050 m"; 123.4 gives "1230 m" because padding never truncates.
            int distance = Mathf.RoundToInt(GameData.distancePerGame) * 10;
            distanceLabel.text = distance.ToString().PadLeft(3, '0') + " m";
            // Gold is cut to an int and padded to six digits, so 1234.9 shows as "001234".
            scoreUILabel.text = ((int)GameData.GoldSum).ToString().PadLeft(6, '0');
        }
        else
        {
            gemBarLabel.text = GameData.GemPerGame.ToString() + "/" + strGemLevelCount;
            monsterBarLabel.text = GameData.MonsterNum.ToString() + "/" + strMonsterLevelCount;
        }

        // Cooldowns advance here, once per rendered frame, after the labels are updated.
        UpdateJishiPanel();
    }
    
    void FixedUpdate()
    {
        // Looks up the runner by tag every physics step. actionCtrl is cached the first time it is
        // found, while runner is fetched again each step.
        GameObject m_RunnerObj = GameObject.FindWithTag(TagManager.Runner);

        if( actionCtrl == null && m_RunnerObj != null)
        {
            actionCtrl = m_RunnerObj.GetComponent<ActionCtrl>();
        }
        
        if(m_RunnerObj != null)
        {
            runner = m_RunnerObj.GetComponent<Runner>();
            if(runner != null)
            {
                // The slider shows the runner's life as a share of GameData.MaxLifeHP; 30 of 100
                // sets it to 0.3.
                lifeProgressBar.GetComponent<UISlider>().value = runner.lifeHP / GameData.MaxLifeHP;
            }
        }
    }

    void Start()
    {
        AndroidPlugin.SetScreenRotation();

        // FingerGestures passes every touch through ShouldProcessTouch. It reads the rects each
        // time, so setting the filter before InitPauseRect is harmless.
        FingerGestures.GlobalTouchFilter = ShouldProcessTouch;
        InitPauseRect();

        //是否启用暂停按钮
        if(!GameState.isTutorialMode)
        {
            pauseBtn.SetActive(true);
        }
        else
        {
            pauseBtn.SetActive(false);
        }
        
        // Each run starts with both items lit and out of cooldown, whatever the stored counts are;
        // the counts are checked on click.
        bEnableBianshen = true;
        bEnableXueping = true;
        bInBianshenCD = false;
        bInXuepingCD = false;

        // Static event subscriptions. OnDestroy removes them so the events never call a destroyed
        // HUD.
        GameEventManager.ShowTutorial += HandleShowTutorial;
        GameEventManager.EnterQteMode += HandleEnterQteMode;
        GameEventManager.ExitQteMode += HandleExitQteMode;
    }

    void HandleExitQteMode ()
    {
        // Undoes what ShowQtePanel hid. The shapeshift button comes back only if it hasn't been
        // used this run.
        jishiPowerPanel.SetActive(true);
        jumpBtn.gameObject.SetActive(true);
        attackBtn.gameObject.SetActive(true);
        if (!bShapeShiftOnce)
        {
            shapeShiftButton.SetActive(true);
        }
        // Destroying the panel and clearing the field makes IsQtePanelShow return false, which
        // unblocks the shapeshift button.
        Destroy(qtePanel);
        qtePanel = null;
    }

    void HandleEnterQteMode ()
    {
        // Clamps before use, so successive QTEs get levels 4, 5, 6, 7, 8, 8, …; the counter itself
        // can reach 9 but is pulled back to 8 on the next entry.
        if (qteCount > 8)
        {
            qteCount = 8;
        }
        ShowQtePanel(qteCount);
        qteCount++;
    }

    void OnDestroy()
    {
        GameEventManager.ShowTutorial -= HandleShowTutorial;
        GameEventManager.EnterQteMode -= HandleEnterQteMode;
        GameEventManager.ExitQteMode -= HandleExitQteMode;
    }

    void HandleShowTutorial(int param)
    {
        ShowTutorialTip(param);
    }


    //暂停按钮的rect
    void InitPauseRect()
    {
        // Runs in Start, after Awake, using the UI camera's screen projection and the UIRoot
        // scaling as they are at that moment.
        btnPause = GameObject.Find("Pause Button");

        Camera uiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUILayer"));
        // Turns UI units into screen pixels. With Screen.height 1080 and activeHeight 640 the
        // factor is 1.6875, so an 80-unit sprite becomes 135 px.
        float width_height_scale = Screen.height / (btnPause.GetComponentInParent<UIRoot>().activeHeight * 1.0f);
        float width = btnPause.GetComponent<UISprite>().width * width_height_scale;
        float height = btnPause.GetComponent<UISprite>().height * width_height_scale;

        // (x, y) is the middle bottom point of button, so we should shift half width to the left
        Vector3 pos = uiCamera.WorldToScreenPoint(btnPause.transform.position);
        float x = pos.x - width * 0.5f;
        float y = pos.y;
        
        // The rect is 1.5 times the button's pixel size, so touches slightly beyond the visible
        // button also count.
        rectPauseRect = new Rect(x, y, width * 1.5f, height * 1.5f);
    }

    bool ShouldProcessTouch(int fingerIndex, Vector2 position)
    {
        // Returns false for a touch inside any of the three rects, so FingerGestures drops it;
        // every other touch goes on to gesture handling.
        return !(position.x >= rectPauseRect.xMin && 
                        position.x <= rectPauseRect.xMax && 
                        position.y <= rectPauseRect.yMax && 
                        position.y >= rectPauseRect.yMin ||
                        position.x >= rectBianshenRect.xMin && 
                        position.x <= rectBianshenRect.xMax &&
                        position.y <= rectBianshenRect.yMax &&
                        position.y >= rectBianshenRect.yMin ||
                        position.x >= rectXuepingRect.xMin &&
                        position.x <= rectXuepingRect.xMax &&
                        position.y <= rectXuepingRect.yMax &&
                        position.y >= rectXuepingRect.yMin);
    }

    public bool IsInButtonRect(int buttonType, FingerDownEvent e)
    {
        // buttonType 0 is pause, 1 the clear-screen item, 2 the heal item and 3 shapeshift. In
        // adventure mode types 1–3 always return false.
        Camera uiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUILayer"));

        // If any of the four buttons is missing the answer is false, even for a type that doesn't
        // use that button.
        if (pauseBtn == null || pauseBtn.transform == null || bianshenJishiBtn == null || bianshenJishiBtn.transform == null || xuepingJishiBtn == null || xuepingJishiBtn.transform == null || shapeShiftButton == null || shapeShiftButton.transform == null)
        {
            return false;
        }
        Vector3 buttonPosition = Vector3.zero;
        int buttonWidth = 0;
        int buttonHeight = 0;
		
        if (buttonType == 0)
        {
            buttonPosition = uiCamera.WorldToScreenPoint(pauseBtn.transform.position);
            buttonWidth = pauseBtn.GetComponent<UIWidget>().width;
            buttonHeight = pauseBtn.GetComponent<UIWidget>().height;
        }
        else if (buttonType == 1)
        {
            if (GameState.isAdventureMode)
            {
                return false;
            }
            buttonPosition = uiCamera.WorldToScreenPoint(bianshenJishiBtn.transform.position);    
            buttonWidth = bianshenJishiBtn.GetComponent<UIWidget>().width;
            buttonHeight = bianshenJishiBtn.GetComponent<UIWidget>().height;
        }
        else if (buttonType == 2)
        {
            if (GameState.isAdventureMode)
            {
                return false;
            }
            buttonPosition = uiCamera.WorldToScreenPoint(xuepingJishiBtn.transform.position);
            buttonWidth = xuepingJishiBtn.GetComponent<UIWidget>().width;
            buttonHeight = xuepingJishiBtn.GetComponent<UIWidget>().height;
        }
        else if (buttonType == 3)
        {
            if (GameState.isAdventureMode)
            {
                return false;
            }
            buttonPosition = uiCamera.WorldToScreenPoint(shapeShiftButton.transform.position);
            buttonWidth = shapeShiftButton.GetComponent<UIWidget>().width;
            buttonHeight = shapeShiftButton.GetComponent<UIWidget>().height;
        }

        // The hit box is centered on the projected position with a half-size of width/2.8. A
        // 140-wide button accepts touches within 50 units either side of its center, on each axis.
        if (e.Position.x >= buttonPosition.x - buttonWidth / 2.8f && e.Position.x <= buttonPosition.x + buttonWidth / 2.8f)
        {
            if (e.Position.y >= buttonPosition.y - buttonHeight / 2.8f && e.Position.y <= buttonPosition.y + buttonHeight / 2.8f)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsQtePanelShow()
    {
        // A destroyed GameObject compares equal to null in Unity, so once HandleExitQteMode or
        // ResumeGame has destroyed the panel these checks return false.
        if (qtePanel != null && qtePanel.activeSelf)
        {
            return true;
        }
        return false;
    }

    public bool IsCountDownPanelShow()
    {
        if (countdownPanel != null && countdownPanel.activeSelf)
        {
            return true;
        }
        return false;
    }

    public void ShowRebornPanel()
    {
        rebornPanel.SetActive(true); // 显示reborn面板

        // The title slides to x=350 over 0.3 s with an overshoot ease. It runs independent of time
        // scale so it plays while the game is stopped.
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", new Vector3(350, 0, 0));
        parms.Ease(EaseType.EaseOutBack);
        parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
        HOTween.To(rebornTitle.transform, 0.3F, parms);

        rebornPanelBg.GetComponent<TweenAlpha>().Play();

        //TalkingData Log
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("reborn", "reborn");
        TalkingDataGA.OnEvent("showreborn", data);
    }

    public void DismissRebornPanel()
    {
        // Slides the title off to x=1300 and reverses the background fade. The panel stays active
        // until DisableRebornPanel is called.
        TweenParms parms = new TweenParms();
        Debug.Log(MathUitl.getSceenWidthAndHeight());
        parms.Prop("localPosition", new Vector3(1300, 0, 0));
        parms.Ease(EaseType.EaseOutBack);
        parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
        HOTween.To(rebornTitle.transform, 0.5F, parms);
    	
        rebornPanelBg.GetComponent<TweenAlpha>().PlayReverse();
    }

    public void DisableRebornPanel()
    {
    	rebornPanel.SetActive(false); // 隐藏reborn面板
    }
	
    public void ShowPausePanel()
    {
        pausePanel.SetActive(true); // 显示pause面板

        // The libao button art follows ownership of the super pack, the same test
        // OnSuperUnlockBtnsClick uses to pick which pack to open.
        if (!LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER).owned)
        {
            libaoBtn.GetComponent<UISprite>().spriteName = "gameui_btn_libao_superunlock";
        }
        else
        {
            Debug.Log("LibaoAttribute.LIBAO_SUPER owned");
            libaoBtn.GetComponent<UISprite>().spriteName = "gameui_btn_libao_pets";
        }

        // The delay is cleared here because DismissPausePanel sets it to 0.3 s for the fade-out.
        pausePanelBg.GetComponent<TweenAlpha>().delay = 0f;
        pausePanelBg.GetComponent<TweenAlpha>().PlayForward();

        // Libao, shop, continue and main menu grow from their shrunk scale back to 1. They start
        // 0.2 s apart (0.2, 0.4, 0.6, 0.8 s) and each takes 0.4 s.
        TweenParms parms = new TweenParms();
        parms.Prop("localScale", new Vector3(1F, 1F, 1F));
        parms.Ease(EaseType.EaseOutElastic, 0.2F, 0.22F);
        parms.Delay(0.2F);
        HOTween.To(libaoBtn.transform, 0.4F, parms);
		
        TweenParms parms1 = new TweenParms();
        parms1.Prop("localScale", new Vector3(1F, 1F, 1F));
        parms1.Ease(EaseType.EaseOutElastic, 0.2F, 0.24F);
        parms1.Delay(0.4F);
        HOTween.To(shopBtn.transform, 0.4F, parms1);
		
        TweenParms parms2 = new TweenParms();
        parms2.Prop("localScale", new Vector3(1F, 1F, 1F));
        parms2.Ease(EaseType.EaseOutElastic, 0.2F, 0.22F);
        parms2.Delay(0.6F);
        HOTween.To(continueBtn.transform, 0.4F, parms2);
		
        TweenParms parms3 = new TweenParms();
        parms3.Prop("localScale", new Vector3(1F, 1F, 1F));
        parms3.Ease(EaseType.EaseOutElastic, 0.2F, 0.23F);
        parms3.Delay(0.8F);
        HOTween.To(mainMenuBtn.transform, 0.4F, parms3);
    }

    public void DismissPausePanel()
    {
        // HOTween.Kill with no target stops every tween, including any unfinished pause-in tweens
        // and an endless ButtonBreath loop, before the shrink tweens are created.
        HOTween.Kill();
        HOTween.Restart();
        
        if(!bLibaoShowed)
        {
            TweenParms parms = new TweenParms();
            parms.Prop("localScale", new Vector3(0F, 0F, 0F));
            parms.Ease(EaseType.EaseInBack);
            HOTween.To(libaoBtn.transform, 0.3F, parms);
    	
            TweenParms parms1 = new TweenParms();
            parms1.Prop("localScale", new Vector3(0F, 0F, 0F));
            parms1.Ease(EaseType.EaseInBack);           
            HOTween.To(continueBtn.transform, 0.3F, parms1);
    	
            TweenParms parms2 = new TweenParms();
            parms2.Prop("localScale", new Vector3(0F, 0F, 0F));
            parms2.Ease(EaseType.EaseInBack);
            HOTween.To(mainMenuBtn.transform, 0.3F, parms2);

            bLibaoShowed = false;
        }

        // The shop button's shrink always runs, and its OnComplete is the only link from here to
        // ShowCountDownPanel; removing or changing this tween stops the countdown and the resume.
        TweenParms parms3 = new TweenParms();
        parms3.Prop("localScale", new Vector3(0F, 0F, 0F));
        parms3.Ease(EaseType.EaseInBack);
        parms3.OnComplete(ShowCountDownPanel);
        HOTween.To(shopBtn.transform, 0.3F, parms3);
    	
        // Delaying the background fade by 0.3 s lines it up with the end of the 0.3 s button
        // shrink.
        pausePanelBg.GetComponent<TweenAlpha>().delay = 0.3f;
        pausePanelBg.GetComponent<TweenAlpha>().PlayReverse();

        pausePanel.SetActive(false);
    }
	
    void ButtonBreath()
    {
        TweenParms parms = new TweenParms();
        parms.Prop("localScale", new Vector3(1.05F, 1.02F, 1F));
        parms.Ease(EaseType.Linear);
        // A loop count of -1 repeats forever; only HOTween.Kill, as in DismissPausePanel, ends it.
        parms.Loops(-1, LoopType.Incremental);
        HOTween.To(libaoBtn.transform, 0.6F, parms);
    }
	
    public void ShowHideCharactorPanel(bool bShow)
    {
        
    }
	
    public void ShowTouxiang()
    {
        if (bshowTouxiang) { return; }
		
        bshowTouxiang = true;
        // Half the atlas sprite width times two is the full width, so the portrait slides in by
        // one full width and back out by the same amount.
        float width = touxiang.GetComponent<UISprite>().GetAtlasSprite().width / 2f;
		
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", new Vector3(width * 2, 0, 0), true);
        parms.Ease(EaseType.EaseInOutExpo);
        TweenParms parms1 = new TweenParms();
        parms1.Prop("localPosition", new Vector3(-width * 2, 0, 0), true);
        parms1.Ease(EaseType.EaseInOutExpo);
        parms1.Delay(1F);
        parms1.OnComplete(CompleteShowTouxiang);
		
        // Timeline: 0.8 s slide in, 0.3 s hold, then the second tween waits its own 1 s delay and
        // slides out in 0.4 s. Its completion clears the guard flag.
        Sequence sequence = new Sequence();
        sequence.Append(HOTween.To(touxiang.transform, 0.8F, parms));
        sequence.AppendInterval(0.3F);
        sequence.Append(HOTween.To(touxiang.transform, 0.4F, parms1));
        sequence.Play();
    }
	
    void CompleteShowTouxiang()
    {
        bshowTouxiang = false;
    }
	
    public void ShowWarningTip()
    {
    }
    
    public void EnableRedBlood(bool enable)
    {
        // A null check keeps an unassigned red border from throwing when damage feedback is
        // toggled.
        if (redBlood != null)
        {
            redBlood.SetActive(enable);
        }
    }
	
    public void ChangeJumpBtnState(bool bPressed)
    {
        // Pressed shows "jump" at 145×145; released shows "jump2" at 136×136. ChangeAttackBtnState
        // follows the same pattern.
        if (bPressed)
        {
            jumpBtn.spriteName = "jump";
            jumpBtn.SetDimensions(145, 145);
        }
        else
        {
            jumpBtn.spriteName = "jump2"; 
            jumpBtn.SetDimensions(136, 136);
        }
    }
	
    public void ChangeAttackBtnState(bool bPressed)
    {      
        if (bPressed)
        {
            attackBtn.spriteName = "attack";
            attackBtn.SetDimensions(145, 145);
        }
        else
        {
            attackBtn.spriteName = "attack2";
            attackBtn.SetDimensions(136, 136);
        }        
    }

    public void ChangeAttackBtnPos(Vector3 pos)
    {
        btnAttack.transform.position = pos;
    }

    public void ChangeJumpBtnPos(Vector3 pos)
    {
        btnJump.transform.position = pos;
    }

    public void SwapAttackAndJumpBtns()
    {
        // Swaps world positions, so each button lands exactly where the other was, whatever their
        // parents are.
        Vector3 tmp = btnJump.transform.position;
        btnJump.transform.position = btnAttack.transform.position;
        btnAttack.transform.position = tmp;
    }
    public void OnSuperUnlockBtnsClick()
    {
        SoundManager.PlaySfxClickButton();
        // Opens the same prefab either way; only the pack id differs. It is the super pack while
        // unowned and the pet pack once owned, matching the sprite chosen in ShowPausePanel.
        if (!LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER).owned)
        {
            GameObject panelObj = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
            LibaoPanel panel = panelObj.GetComponent<LibaoPanel>();
            // The panel gets a reference to this HUD, so it can call back into it (for example
            // BuyLibao or OnPowerLibaoClose).
            panel.SetGameUIScene(this);
            panel.SetContent(new int[] { LibaoConfig.GetSuperLibaoID() });
        }
        else
        {
            GameObject panelObj = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
            LibaoPanel panel = panelObj.GetComponent<LibaoPanel>();
            panel.SetGameUIScene(this);
            panel.SetContent(new int[] { LibaoConfig.GetPetLibaoID() });
        }
    }
    public void OnLibaoResBtnClick()
    {
        SoundManager.PlaySfxClickButton();
        GameObject panelObj = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
        LibaoPanel panel = panelObj.GetComponent<LibaoPanel>();
        panel.SetGameUIScene(this);
        panel.SetContent(new int[] { LibaoConfig.GetResLibaoID() });
    }

    public void OnContinueBtnClick()
    {
        // Dismissing first starts the shrink tweens whose end launches the countdown; the resume
        // state and event follow at once.
        DismissPausePanel();
        //must be set before GameEventManager.TriggerGameResume()!
        GameState.iCurrentState = GameState.GAMESTATE_RESUMED;
        GameEventManager.TriggerGameResume();
        SoundManager.PlaySfxClickButton();
    }
	
    void ShowCountDownPanel()
    {
        Debug.Log("ShowCountDownPanel");
        SoundManager.PlaySfxCountdown();
        InitCountdownPanel();
        TweenParms parms = new TweenParms();
		
        // The same TweenParms object is set up again for each rotation. The outer border, inner
        // border and sweep each rotate over 3 s after a 0.6 s delay.
        parms.Prop("localRotation", new Vector3(0, 0, -135), false);
        parms.Delay(0.6F);
        parms.Ease(EaseType.Linear);
        parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
        HOTween.To(countdownOutBorder, 3F, parms);
		
        parms.Prop("localRotation", new Vector3(0, 0, 180), false);
        parms.Delay(0.6F);
        parms.Ease(EaseType.Linear);
        parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
        HOTween.To(countdownInnerBorder, 3F, parms);
		
        parms.Prop("localRotation", new Vector3(0, 0, -1440), false);
        parms.Delay(0.6F);
        parms.Ease(EaseType.Linear);
        parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
        HOTween.To(countdownSaoguang, 3F, parms);

        
        // Number 3 fades in after 1.4 s and, when done, activates number 2. Number 2 starts after
        // 2.4 s and then activates number 1. Number 1 starts at 3.4 s.
        TweenAlpha tween1 = countdownNumber3.GetComponent<TweenAlpha>();
        tween1.delay = 1.4F;
        tween1.ResetToBeginning();
        tween1.PlayForward();
        EventDelegate.Add(tween1.onFinished, ShowNumber2);
        TweenAlpha tween2 = countdownNumber2.GetComponent<TweenAlpha>();
        tween2.delay = 2.4F;
        tween2.ResetToBeginning();
        tween2.PlayForward();
        EventDelegate.Add(tween2.onFinished, ShowNumber1);
		
        countdownNumber1.GetComponent<TweenAlpha>().delay = 3.4F;
        countdownNumber1.GetComponent<TweenAlpha>().ResetToBeginning();
        countdownNumber1.GetComponent<TweenAlpha>().PlayForward();

        GameLogic gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();

        // The content fade ends the countdown. Its handlers run in the order added:
        // GameLogic.OnPauseDismissFinished first, then ResumeGame destroys the panel.
        TweenAlpha tween3 = countdownContent.GetComponent<TweenAlpha>();
        tween3.delay = 3.4F;
        tween3.ResetToBeginning();
        tween3.PlayForward();
        EventDelegate.Add(tween3.onFinished, gameLogic.OnPauseDismissFinished);
        EventDelegate.Add(tween3.onFinished, ResumeGame);
    }
	
    public void ShowNumber2()
    {
        countdownNumber2.gameObject.SetActive(true);
    }
	
    public void ShowNumber1()
    {
        countdownNumber1.gameObject.SetActive(true);
    }
	
    public void ResumeGame()
    {
        Debug.Log("Resume game");

        // Destroying the panel makes IsCountDownPanelShow false again, which unblocks the item and
        // shapeshift buttons.
        Destroy(countdownPanel);
    }
	
    void OnPaySuccess(string id)
    {
        // Matches by substring against the codes that BuyLibao and OnShapeShiftBtnClick append to
        // the callback strings. The else-if chain means only the first matching code's branch
        // runs.
        if (id.Contains("107"))
        {
            GameLogic gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
            gameLogic.OnRebornPaySucess();
        }
        else if (id.Contains("120"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_POWERUPS);
            libao.OnLibaoRecieved();
            // After the power pack arrives play resumes through the normal continue path, and the
            // per-run purchase count goes up.
            OnContinueBtnClick();
            GameData.powerPackPurchasePerGame += 1;

        }
        else if (id.Contains("116"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES);
            libao.OnLibaoRecieved();            
            // After the resource pack arrives, the Kaiju shop panel under UI Root refreshes its
            // button.
            KaijuShopPanel ksp = uiRoot.transform.FindChild("Kaiju Shop Panel").GetComponent<KaijuShopPanel>();
            ksp.UpdateButton();
        }
        else if (id.Contains("115"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER);
            libao.OnLibaoRecieved();            
        }
        else if (id.Contains("119"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);
            libao.OnLibaoRecieved();            
        }
        else if (id.Contains("123"))
        {
            // Restores the time settings saved before the shapeshift purchase, saves the
            // character's unlock, then starts the shapeshift.
            Time.timeScale = oldTimeScale;
            Time.fixedDeltaTime = oldFixedDeltaTime;
            CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
            character.isWulingUnLock = true;
            PlayerConfig.SaveCharactersConfig();
            GameEventManager.TriggerForceShapeShift();
        }
    }

    void OnPayFail(string id)
    {
        // Failing the power-pack purchase resumes play through OnPowerLibaoClose. Failing the
        // shapeshift purchase only restores time.
        if (id.Contains("120"))
        {
            OnPowerLibaoClose();
        }
        else if (id.Contains("123"))
        {
            Time.timeScale = oldTimeScale;
            Time.fixedDeltaTime = oldFixedDeltaTime;
        }
    }


    public void OnBianshenBtnClick()
    {
        // Relies on runner having been set by FixedUpdate. Clicks are ignored while tapping is
        // blocked, during the countdown and during cooldown.
        if (!runner.GetComponent<ActionCtrl>().CanTap)
        {
            return;
        }
        if (countdownPanel != null && countdownPanel.activeSelf)
        {
            return;
        }
        Debug.Log("OnBianshenBtnClick...... ");
        if(bInBianshenCD == true)
        {
            return; // 如果处于冷却时间当中，则返回
        }

        PowerupItemAttribute bianshenItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY);
        // With no items left the player is offered the power pack, and the game pauses through
        // GameLogic. bLibaoShowed tells DismissPausePanel to leave the pause buttons alone.
        if (bianshenItem.count == 0)
        {
            GameObject panelObj = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Power Panel"));
            LibaoPanel panel = panelObj.GetComponent<LibaoPanel>();
            panel.SetGameUIScene(this);
            panel.SetContent(new int[] { LibaoAttribute.LIBAO_POWERUPS });
            bLibaoShowed = true;
            GameLogic gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
            gameLogic.OnPauseButtonClick();
            bClearEnemyClick = true;
        }
        else
        {
            // Spends one item and starts a 10-second cooldown with the gray overlay full. The
            // clear-screen event, sound and per-run count follow.
            int newBianshenCount = bianshenItem.count - 1;
            PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY, newBianshenCount);
            bInBianshenCD = true;
            bEnableBianshen = false;
            bianshenTime = 0f;
            coolTime = 10f;
            bianshenTimeOffset = Time.fixedDeltaTime / 10f;
            bianshen_js_g.GetComponent<UISprite>().fillAmount = 1f;
            SoundManager.PlaySfxClearFullEnemy();
            GameEventManager.TriggerClearFullScreenEnemy();
            GameData.clearUsePerGame ++;
        }
    }

    /// <summary>
    /// Starts the same cooldown and clear event as a paid click, 0.1 s later, without touching the
    /// item count or the per-run counter.
    /// </summary>
    IEnumerator ClearEnemy()
    {
        yield return new WaitForSeconds(0.1f);
		
        bInBianshenCD = true;
        bEnableBianshen = false;
        bianshenTime = 0f;
        coolTime = 10f;
        bianshenTimeOffset = Time.fixedDeltaTime / 10f;
        bianshen_js_g.GetComponent<UISprite>().fillAmount = 1f;
        SoundManager.PlaySfxClearFullEnemy();
        GameEventManager.TriggerClearFullScreenEnemy();
    }

    public void OnXuepingBtnClick()
    {
        if (!runner.GetComponent<ActionCtrl>().CanTap)
        {
            return;
        }
        if (countdownPanel != null && countdownPanel.activeSelf)
        {
            return;
        }

        Debug.Log("OnXuepingBtnClick...... ");
        if(bInXuepingCD == true)
        {
            return; // 如果处于冷却时间当中，则返回
        }

        PowerupItemAttribute xuepingItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING);
        // Same flow as the clear-screen button. Here the heal reaches the runner's ActionCtrl only
        // when runner is set, and only then is the per-run count increased.
        if (xuepingItem.count == 0)
        {
            GameObject panelObj = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Power Panel"));
            LibaoPanel panel = panelObj.GetComponent<LibaoPanel>();
            panel.SetGameUIScene(this);
            panel.SetContent(new int[] { LibaoAttribute.LIBAO_POWERUPS });
            bLibaoShowed = true;
            GameLogic gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
            gameLogic.OnPauseButtonClick();
            bXuepingClick = true;
        }
        else
        {
            int newXuepingCount = xuepingItem.count - 1;
            PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_XUEPING, newXuepingCount);
            bInXuepingCD = true;
            bEnableXueping = false;
            xuepingTime = 0f;
            coolTime = 10f;
            xuepingTimeOffset = Time.fixedDeltaTime / 10f;
            xueping_js_g.GetComponent<UISprite>().fillAmount = 1f;
            if (runner != null)
            {
                runner.transform.GetComponent<ActionCtrl>().AddXuePing();
                GameData.xuepingUsePerGame++;
            }
        }
    }

    /// <summary>
    /// Delayed heal with cooldown, mirroring ClearEnemy: no item is spent and no count changes.
    /// </summary>
    IEnumerator Xueping()
    {
        yield return new WaitForSeconds(0.1f);
		
        bInXuepingCD = true;
        bEnableXueping = false;
        xuepingTime = 0f;
        coolTime = 10f;
        xuepingTimeOffset = Time.fixedDeltaTime / 10f;
        xueping_js_g.GetComponent<UISprite>().fillAmount = 1f;
        if (runner != null)
        {
            runner.transform.GetComponent<ActionCtrl>().AddXuePing();
        }
    }

    public void BuyLibao(int index)
    {
        SoundManager.PlaySfxClickButton();
        Debug.Log("Buy libao " + index);
        // Callback strings have the form "GameGUI|OnPaySuccess|" plus a code. The code appended
        // here is what OnPaySuccess and OnPayFail later match on.
        const string onPaySuccess = "GameGUI|OnPaySuccess|";
        const string onPayFail = "GameGUI|OnPayFail|";
        if (index == LibaoAttribute.LIBAO_POWERUPS)
        {            
            // Only the power pack passes a failure callback; the other packs pass an empty string
            // for it.
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PowerBags, onPaySuccess + "120", onPayFail + "120");
        }
        else if (index == LibaoAttribute.LIBAO_RES)
        {            
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ResourceBags, onPaySuccess + "116", string.Empty);
        }
        else if (index == LibaoAttribute.LIBAO_SUPER)
        {
           
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.SuperUnlockBags, onPaySuccess + "115",  string.Empty);
        }
        else if (index == LibaoAttribute.LIBAO_PETS)
        {           
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PetsBags, onPaySuccess + "119", string.Empty);
        }
    }

    public void OnPowerLibaoClose()
    {
        // Closing the power-pack panel resumes the game the same way the continue button does.
        this.OnContinueBtnClick();
    }

    public void OnKaijuShopClick()
    {
        GameObject panelObj = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Libao Panel"));
        LibaoPanel panel = panelObj.GetComponent<LibaoPanel>();
        panel.SetGameUIScene(this);
        panel.SetContent(new int[] { LibaoAttribute.LIBAO_RES });
    }

    public void ResetJishi()
    {
        // Clears both cooldowns. Each item is then lit only if a resource count is high enough: 4
        // gold eggs grays the heal, and 499 lollipops grays the clear-screen item.
        bInXuepingCD = false;
        bEnableXueping  = true;
        bInBianshenCD = false;
        bEnableBianshen = true;
        if (GameData.GoldEggNum < 5)
        {
            bEnableXueping = false;
        }
        if (GameData.LolipopNum < 500)
        {
            bEnableBianshen = false;
        }
        xuepingTime = 0f;
        coolTime = 10f;
        xuepingTimeOffset = Time.fixedDeltaTime / 10f;
        // Both gray overlays are set back to full, as at the start of a cooldown.
        xueping_js_g.GetComponent<UISprite>().fillAmount = 1f;
        bianshenTime = 0f;
        coolTime = 10f;
        bianshenTimeOffset = Time.fixedDeltaTime / 10f;
        bianshen_js_g.GetComponent<UISprite>().fillAmount = 1f;
    }

    public void SetShouzhi(int guideId)
    {
        // Jump-type steps point at the jump button with the tip 400 units to its left. Attack
        // steps put the tip 400 to the right of the attack button, and the clear step puts it 500
        // to the right of the item button.
        if (guideId == GUIDE_ID_JUMP || guideId == GUIDE_ID_2JUMP_ONE || guideId == GUIDE_ID_2JUMP_TWO || guideId == GUIDE_ID_JUMPATTACK_JUMP)
        {
            if (shouzhiTween != null)
            {
                // Kills the current loop before a new one starts, so the hand follows only one
                // tween.
                shouzhiTween.Kill();
            }
            shouzhiTip.GetComponent<UILabel>().text = TipConfig.guide_tip[guideId - 1];
            shouzhiTip.localPosition = new Vector3(btnJump.transform.localPosition.x - 400, btnJump.transform.localPosition.y, 0);
            shouzhi.localPosition = new Vector3(btnJump.transform.localPosition.x + 60, btnJump.transform.localPosition.y - 60, btnJump.transform.position.z);
            TweenParms parms = new TweenParms();
            // The hand starts 60 right and 60 below the button and swings by (-20, 20) relative to
            // that spot every 0.3 s, back and forth forever.
            parms.Prop("localPosition", new Vector3(-20, 20, 0), true);
            parms.Loops(-1, LoopType.Yoyo);
            shouzhiTween = HOTween.To(shouzhi.transform, 0.3F, parms);
            shouzhiNode.gameObject.SetActive(true);
            shouZhiAttackIcon.gameObject.SetActive(false);
            shouZhiJumpIcon.gameObject.SetActive(true);
            shouZhiClearIcon.gameObject.SetActive(false);
            shouzhiXuepingIcon.gameObject.SetActive(false);
        }       
        else if (guideId == GUIDE_ID_ATTACK || guideId == GUIDE_ID_JUMPATTACK_ATTACK)
        {
            if (shouzhiTween != null)
            {
                shouzhiTween.Kill();
            }
            shouzhiTip.GetComponent<UILabel>().text = TipConfig.guide_tip[guideId - 1];
            shouzhiTip.localPosition = new Vector3(btnAttack.transform.localPosition.x + 400, btnAttack.transform.localPosition.y, 0);
            shouzhi.localPosition = new Vector3(btnAttack.transform.localPosition.x + 60, btnAttack.transform.localPosition.y - 60, btnAttack.transform.position.z);
            TweenParms parms = new TweenParms();
            parms.Prop("localPosition", new Vector3(-20, 20, 0), true);
            parms.Loops(-1, LoopType.Yoyo);
            shouzhiTween = HOTween.To(shouzhi.transform, 0.3F, parms);
            shouzhiNode.gameObject.SetActive(true);
            shouZhiAttackIcon.gameObject.SetActive(true);
            shouZhiJumpIcon.gameObject.SetActive(false);
            shouZhiClearIcon.gameObject.SetActive(false);
            shouzhiXuepingIcon.gameObject.SetActive(false);
        }
        else if (guideId == GUIDE_ID_CLEARENEMY)
        {
            if (shouzhiTween != null)
            {
                shouzhiTween.Kill();
            }
            shouzhiTip.GetComponent<UILabel>().text = TipConfig.guide_tip[guideId - 1];
            shouzhiTip.localPosition = new Vector3(bianshenJishiBtn.transform.localPosition.x + 500, bianshenJishiBtn.transform.localPosition.y, 0);
            shouzhi.localPosition = new Vector3(bianshenJishiBtn.transform.localPosition.x + 60, bianshenJishiBtn.transform.localPosition.y - 60, btnAttack.transform.position.z);
            TweenParms parms = new TweenParms();
            parms.Prop("localPosition", new Vector3(-20, 20, 0), true);
            parms.Loops(-1, LoopType.Yoyo);
            shouzhiTween = HOTween.To(shouzhi.transform, 0.3F, parms);
            shouzhiNode.gameObject.SetActive(true);
            shouZhiAttackIcon.gameObject.SetActive(false);
            shouZhiJumpIcon.gameObject.SetActive(false);
            shouZhiClearIcon.gameObject.SetActive(true);
            shouzhiXuepingIcon.gameObject.SetActive(false);
            // The clear-enemy step turns the item buttons back on, since Awake hides them in
            // tutorial mode.
            bianshenJishiBtn.SetActive(true);
            xuepingJishiBtn.SetActive(true);
        }    
    }

    public void HideShouZhi()
    {
        shouzhiNode.gameObject.SetActive(false);
    }

    public void ShowGuideTip(string s)
    {
        guideTipContainer.gameObject.SetActive(true);
        guideTipLabel.GetComponent<UILabel>().text = s;
    }

    public void HideGuideTip()
    {
        guideTipContainer.gameObject.SetActive(false);
    }

    public void HideGuankaTip()
    {
        guankaTipContainer.gameObject.SetActive(false);
        // Turns off the task text's pulse along with hiding the container.
        guankaTipContentLabel.GetComponent<TweenScale>().enabled = false;
    }

    public void ShowTutorialTip(int id)
    {
        // Adds a new widget on every call; showing and removing it is left to TutorialTipWidget.
        GameObject tipWidget = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/Tutorial Tip Widget"));
        TutorialTipWidget tutorialWidget = tipWidget.GetComponent<TutorialTipWidget>();
        tutorialWidget.SetContent(TutorialConfig.GetTips(id), id);
    }

    public void ShowQtePanel(int level)
    {
        // Makes a new QTE panel each time. HandleExitQteMode destroys it and restores the controls
        // hidden below.
        UnityEngine.Object qtePanelObj = Resources.Load("UI/Qte/Qte Panel");
        qtePanel = NGUITools.AddChild(uiRoot, (GameObject)qtePanelObj);
        QtePanel qtePanelScrip = qtePanel.GetComponent<QtePanel>();
        qtePanelScrip.setQteLevel(level);
        qtePanelObj = null;
        qtePanelScrip.ShowTitleAnimation();
        jishiPowerPanel.SetActive(false);
        jumpBtn.gameObject.SetActive(false);
        attackBtn.gameObject.SetActive(false);
        shapeShiftButton.SetActive(false);
    }
    
    public void OnShapeShiftBtnClick()
    {
        // Only works when the runner's z is between 0.8 and 1.3, no QTE or countdown is showing,
        // the runner is in Normal state and running.
        if (runner.transform.position.z > 1.3f || runner.transform.position.z < 0.8f)
        {
            return;
        }
        if (qtePanel != null && qtePanel.activeSelf)
        {
            return;
        }
        if (!runner.IsStated(RunnerState.Normal))
        {
            return; //only play in Normal State;
        }
        if (actionCtrl != null && actionCtrl.GetActionState() != ActionState.Run)
        {
            return;
        }
        if (countdownPanel != null && countdownPanel.activeSelf)
        {
            return;
        }

        CharacterAttribute wuling = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
        // If the character is unlocked or the toolkit's test_pay flag is set, the shapeshift
        // starts right away. Otherwise a purchase is started and time is frozen until a pay
        // callback restores it.
        if (wuling.isWulingUnLock || AnyPaySDK.PayToolkit.GetInstance().test_pay)
        {
            // Stops camera tweens and completes all HOTweens, then sets the camera to a fixed
            // angle and 30° field of view before the shapeshift event fires.
            iTween.Stop(Camera.main.gameObject);
            Holoville.HOTween.HOTween.Complete();
            Camera.main.transform.localEulerAngles = new Vector3(0.1f, 0f, 0f);
            Camera.main.fieldOfView = 30f;
            GameEventManager.TriggerForceShapeShift();
            bForceShapeShift = true;
            // Invoke is called by method name on the scaled clock, so renaming
            // ShapeShiftReplacePlatform or stopping time delays the platform swap.
            Invoke("ShapeShiftReplacePlatform", 2f);
            shapeShiftButton.SetActive(false);
            bShapeShiftOnce = true;
        }
        else
        {
            const string onPaySuccess = "GameGUI|OnPaySuccess|";
            const string onPayFail = "GameGUI|OnPayFail|";

            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.WulingSuo, onPaySuccess + "123", onPayFail + "123");
            // Saves the current time settings before freezing time, for OnPaySuccess or OnPayFail
            // to restore.
            oldTimeScale = Time.timeScale;
            oldFixedDeltaTime = Time.fixedDeltaTime;
            Time.timeScale = 0.0f;
            Time.fixedDeltaTime = Time.fixedDeltaTime * Time.timeScale;
        }
    }

    public bool IsForceShapeShift()
    {
        return bForceShapeShift;
    }

    void ShapeShiftReplacePlatform()
    {
        // Runs 2 s after a shapeshift starts, through the Invoke in OnShapeShiftBtnClick.
        GameEventManager.TriggerForceShapeShiftReplacePlatform();
    }
}
