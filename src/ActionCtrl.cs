/*
 * Moves the player character in a side-scrolling runner: it turns screen taps into jumps and
 * attacks, drives horizontal speed and a hand-made gravity, and reacts to collisions and triggers
 * with springs, damage, healing, tutorial pauses and level endings. Start subscribes the handlers
 * to GameEventManager events, and the GameStart event leaves the body kinematic and idle. A first
 * tap, StartRun or the tutorial coroutine then calls Init and starts the camera. A jump passes
 * through several steps: a tap fires TryJump, Jump raises curJumpCount and fires Jumped or
 * JumpTwo, JumpUp arms the scripted rise, FixedUpdate lifts the body along a curve and then turns
 * gravity back on, and a landing on top of ground calls ReadyToRun. Update, FixedUpdate, the
 * collision handlers and several coroutines all read and write shared flags such as canMove,
 * canTap, useGravity, isGameOver, actionState and curJumpCount, so each step depends on what the
 * others last set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Path;
using PathologicalGames;

/// <summary>
/// The component reads its Runner, Rigidbody, Animation, Collider and AnimController siblings and
/// Camera.main, so they must exist when these methods run. actionState records the current phase.
/// ReadyToRun sets Run, Jump sets Jumped, Attack sets the attack states, tweened springs set
/// Spring, HandleSprint sets Sprinted, StopRunning sets Stop, and a fall sets Falled.
/// </summary>
public class ActionCtrl : MonoBehaviour
{
    /// <summary>
    /// Update writes this into the x velocity every frame while canMove is set and the body is not
    /// kinematic, and Jump and Rebound reuse it for the forward speed.
    /// </summary>
    public float baseVelocity = 1.0f;
    /// <summary>
    /// While the Runner is in the Sprint state, FixedUpdate writes this into the x velocity every
    /// physics step and zeroes the y velocity.
    /// </summary>
    public float sprintVeocity = 2.0f;
    /// <summary>
    /// IsEnableJump refuses a jump once curJumpCount reaches this value. Start overwrites it with
    /// the character's skill value when the skill is multi-jump.
    /// </summary>
    public int maxJumpCount = 2;
    /// <summary>
    /// Scales the downward force that FixedUpdate adds: for a mass of 1 and a factor of 1, that
    /// force is -9.8 in each step while useGravity is set.
    /// </summary>
    public float gravityFactor = 1.0f;
    /// <summary>
    /// Used as the layer mask of the downward raycast in OnThePlatform. The value 1 &lt;&lt; 8
    /// selects layer 8 only.
    /// </summary>
    public int groundLayer = 1 << 8;
    public float reboundVx = 1.5f;
    /// <summary>
    /// Rebound sets this as the upward velocity after the runner lands on a bonus box.
    /// </summary>
    public float reboundVy = 1.5f;
    /// <summary>
    /// This is a viewport height, from 0 at the bottom of the screen to 1 at the top. During a
    /// sprint the runner is held at this height, so 0.6 means 60 percent of the way up the view.
    /// </summary>
    public float flyHeight = 0.6f;

    /// <summary>
    /// These three fields hold defaults only: SpringJump overwrites them with the values of the
    /// Spring that was hit before it builds its path.
    /// </summary>
    public float springDist = 2.0f;
    public float springHeight = 0.5f;
    public float springDuration = 0.5f;
    /// <summary>
    /// This holds the running SpringJump tween and is non-null only while a spring arc is in
    /// progress. CompleteSpring kills the tween and clears the field, and a landing on top of
    /// ground calls CompleteSpring early if the field is set.
    /// </summary>
    public Tweener springTweener = null;

    /// <summary>
    /// These are rise durations in seconds for each jump. FixedUpdate picks the entry at
    /// curJumpCount - 1, clamped to the list, so with two entries the third and later jumps reuse
    /// the second.
    /// </summary>
    public List<float> jumpUpTimes = new List<float>() {0.25f, 0.2f};
    /// <summary>
    /// These are rise heights for each jump, read with the same index as jumpUpTimes, so this list
    /// needs at least as many entries. JumpUp reads entry 1 on the second jump.
    /// </summary>
    public List<float> jumpUpDeltaHeights = new List<float>() {0.5f, 0.3f};
    /// <summary>
    /// Maps rise progress from 0 to 1 onto a fraction of the jump height. FixedUpdate samples it
    /// each step while a jump is rising.
    /// </summary>
    public AnimationCurve jumpUpCurver;
    
    /// <summary>
    /// While this is true, FixedUpdate places the body on the rise curve directly instead of
    /// leaving it to physics. JumpUp sets it, and the end of the rise or a hit on the underside of
    /// a platform clears it.
    /// </summary>
    private bool canJumpUp = false;
    private float jumpDeltaTime = 0;
    /// <summary>
    /// The y position at which the current rise began. Each jump height is added to this value.
    /// </summary>
    private float originalPosY = 0;
    /// <summary>
    /// Set only at the second jump, to the start y plus the second rise height. Later rises are
    /// capped at this y.
    /// </summary>
    private float secondJumpHeight = 0;

    /// <summary>
    /// While the Sprint coroutine is easing the body upward, this is true and FixedUpdate does not
    /// snap y to the sprint height.
    /// </summary>
    private bool bSprintRising = false;

    private float duration = 0;
    private float gravity = 0;
    private float gravityAcceleration = 9.8f;
    
    /// <summary>
    /// Counts the jumps made since the last landing. Jump increments it, while Init and ReadyToRun
    /// reset it to 0.
    /// </summary>
    private int curJumpCount = 0;

    // Track camera
    private CameraTrack cameraTrack = null;
    
    /// <summary>
    /// Stays true from Start until a run begins. While it is true, Update only watches for the
    /// first tap, and TryJump and Attack do nothing.
    /// </summary>
    private bool isGameOver = true;
    /// <summary>
    /// When this is true, Update forces the forward x velocity. When it is false, Update calls
    /// StopRunning once the vertical speed settles near zero.
    /// </summary>
    private bool canMove = false;
    /// <summary>
    /// This is a single token that each accepted tap consumes. OnFingerDown sets it again on every
    /// finger down unless the game is in flappy-bird mode or paused.
    /// </summary>
    private bool tapEnded = false;
    private bool canTap = false;
    /// <summary>
    /// The hand-made gravity in FixedUpdate is applied only while this is set. It is cleared during
    /// the scripted rise, attack hovers and sprints.
    /// </summary>
    private bool useGravity = false;
    
    /// <summary>
    /// Holds the collision whose contact was on the runner's back side, meaning a wall ahead. Jump
    /// may ignore that wall's layer, and ResetCollision restores the layer and clears this field
    /// once the runner falls.
    /// </summary>
    private Collision frontCollider = null;
    // The side the last monster was touched on, taken at the touch: its parting has no contact points.
    private string monsterSide = string.Empty;
    private ActionState actionState = ActionState.Stop;
    
    private Runner runner;
    private bool playIdle = false;

    private int difficulty = -1;
    private bool canChangeSpeed = false;
    
    private Vector3 originalVelocity = Vector3.zero;

    private bool bFlappyBird = false;
    
    /// <summary>
    /// Holds the index of the single finger that controls flappy-bird flight. A value of -1 means
    /// no finger owns it.
    /// </summary>
    private int stationaryFingerIndex = -1;

    /// <summary>
    /// Holds the running platform bounce tween. While it is non-null no second bounce starts, and
    /// the tween's completion callback sets it back to null.
    /// </summary>
    private Tweener twTouchGround = null;

    private bool bFlyMode = false;
    /// <summary>
    /// Holds the indices of the fingers currently held down in fly mode. Fly mode stops when the
    /// last one lifts.
    /// </summary>
    private List<int> fingerIdxs = new List<int>();

    /// <summary>
    /// Filled on first use by the flash code and reused afterwards.
    /// </summary>
    private SkinnedMeshRenderer[] skinnedMeshes = null;

    private Camera NGUICamera = null;

    private AttackState attackState = AttackState.ShortRange;
    
    /// <summary>
    /// lifecounter accumulates physics time while life counting is on. Each time it passes one
    /// second, FixedUpdate takes health away and resets it.
    /// </summary>
    private bool bStartCountLife = false;
    private float lifecounter = 0.0f;

    private GameObject uiRoot = null;
    private GameObject xuepingNode = null;
    private GameObject citieNode = null;

    private GameGUI _gameGui = null;

    /// <summary>
    /// For long-range attacks these two fields limit the rate: an attack fires only while
    /// canTriggerAttack is set, and a 0.1 second one-shot timer sets it again when it completes.
    /// </summary>
    private Timer attackTimer = null;
    private bool canTriggerAttack = false;

    /// <summary>
    /// These fields hold the time scale and fixed step saved when a guide book freezes time, the
    /// guide id that is waiting, whether a guide is waiting, and the book object, which is hidden
    /// once its guide is answered.
    /// </summary>
    private float oldTimeScale = 0;
    private float oldFixedDeltaTime = 0;
    private int iCurrentGuide = 0;
    private bool bGuideTriggered = false;
    private GameObject iCurrentBookGO = null;

    public bool CanTap
    {
        get { return canTap; }
        set { canTap = value; }
    }
    
    /// <summary>
    /// Handlers are subscribed first, so game events raised after this point reach the component.
    /// </summary>
    void Start()
    {
        isGameOver = true;
        RegisterEventListener();
        runner = GetComponent<Runner>();

        NGUICamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUILayer"));

        // A short-range attacker gets attack and critical-strike box objects spawned into the
        // scene. No reference to them is kept here.
        if (attackState == AttackState.ShortRange)
        {
            Object prefab = Resources.Load("ColliderBox/AttackBox");
            GameObject goAttackBox = (GameObject) Object.Instantiate(prefab);
            prefab = null;

            prefab = Resources.Load("ColliderBox/CriticalStrikeBox");
            GameObject goCriticalStrikeBox = (GameObject) Object.Instantiate(prefab);
            prefab = null;

            // When attack is not on the left, the jump and attack buttons are swapped so their
            // layout matches the half-screen mapping used by the finger handlers.
            if (!GameData.bLeftAttackOp)
            {
                GetComponent<Runner>().gameGUI.SwapAttackAndJumpBtns();
            }
        }

        {
            Object prefab = Resources.Load("ColliderBox/ClearBox");
            GameObject goClearBox = (GameObject) Object.Instantiate(prefab);
            prefab = null;
        }

        CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
        CharacterAttribute characterLevelAttribute = PlayerConfig.GetCharacterAttribute(character.id, character.curLevel);
        // A multi-jump character takes its jump limit from the skill value, truncated to an int,
        // so 3.0 becomes 3 and 2.9 becomes 2.
        if (characterLevelAttribute.specialSkillType == CharacterSkillType.CA_SKILL_MULTIJUMP)
        {
            this.maxJumpCount = (int)characterLevelAttribute.curSkillValue;
            Debug.Log("..........maxJumpcount = " + maxJumpCount);
        }

        uiRoot = GameObject.Find("UI Root");
        xuepingNode = GameObject.Find("UI Root/Jishi Powerup Panel/xuepingNode");
        citieNode = GameObject.Find("UI Root/Jishi Powerup Panel/bianshenNode");
        // GameObject.Find returns null when no object named GameGUI exists, and calling
        // GetComponent on that result throws, so the scene must contain it.
        _gameGui = GameObject.Find("GameGUI").GetComponent<GameGUI>();

        if (GameState.isTutorialMode)
        {
            StartCoroutine(StarTutorialRun());
        }
    }

    // Force start run now 
    IEnumerator StarTutorialRun()
    {
        // hide tip
        if (_gameGui != null)
        {
            _gameGui.HideGuankaTip();
        }

        // After a half-second pause this runs the same start sequence as StartRun, then shows the
        // first tutorial bubble.
        yield return new WaitForSeconds(0.5f);

        rigidbody.isKinematic = false;
        isGameOver = false;
        Init();
        cameraTrack.GameStart();

        playIdle = false;
        GameEventManager.TriggerStopIdle();
        bStartCountLife = true;

        //发送 准备跑了动画通知
        SoundManager.PlaySfxReadyToRunDialog();
        InitRunningDlg();

        // show bubble 
        if (_gameGui != null)
        {
            _gameGui.ShowTutorialTip(1);
        }
    }

    // Only start run when play click the tap node
    public void StartRun()
    {
        // Init has to run before cameraTrack.GameStart, because Init is where cameraTrack is
        // looked up and it is null before that. The same order appears in Update's tap start and
        // in the tutorial start.
        rigidbody.isKinematic = false;
        isGameOver = false;
        Init();
        cameraTrack.GameStart();

        playIdle = false;
        GameEventManager.TriggerStopIdle();
        bStartCountLife = true;

        //发送 准备跑了动画通知
        SoundManager.PlaySfxReadyToRunDialog();
        InitRunningDlg();
    }

    // Update is called once per frame
    void Update()
    {
        // Before a run starts, the only work each frame is to watch for a first touch while the
        // idle pose is playing.
        if (isGameOver)
        {
            if(playIdle)
            {
                // if touch screen now 
                if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // only start when in adventure & not tutorial mode
                    if(GameState.isAdventureMode && !GameState.isTutorialMode)
                    {
                         //美术3月26日（关卡提示）
                        if (_gameGui != null)
                        {
                            _gameGui.HideGuankaTip();
                        }

                        rigidbody.isKinematic = false;
                        isGameOver = false;
                        Init();
                        cameraTrack.GameStart();
                        
                        playIdle = false;
                        GameEventManager.TriggerStopIdle();
                        bStartCountLife = true;
                      //发送 准备跑了动画通知
                        SoundManager.PlaySfxReadyToRunDialog();
                        InitRunningDlg();
                    }
                }
            }
            return;
        }

        // While the runner sprints, FixedUpdate owns the velocity, so the rest of Update is
        // skipped.
        if (SpecialCase())
            return;

        if (canMove)
        {
            Vector3 velocity = rigidbody.velocity;
            // Only x is replaced, so the y velocity from physics or a jump is kept. Kinematic
            // bodies are skipped because tweens move them instead.
            velocity.x = baseVelocity;
            if(rigidbody.isKinematic == false)
            {
                rigidbody.velocity = velocity;
            }
        }
        else
        {
            // When the runner is blocked, it is stopped only once its vertical speed is about
            // zero, so a fall can finish first.
            if (Mathf.Approximately(rigidbody.velocity.y, 0))
            {
                StopRunning();
            }
        }

        // Falling while a wall ahead is remembered means the runner has left that wall behind: the
        // state becomes Falled and the ignored layer collision is restored.
        if(rigidbody.velocity.y < -0.1f && frontCollider != null)
        {
            actionState = ActionState.Falled;
            ResetCollision();
        }

        // Modify UI components display
        if (GameState.isAdventureMode == false)
        {
            // Outside adventure mode the two power-up nodes are hidden during any beast form, and
            // ResetJishi is called. They are shown again otherwise.
            if (runner.IsStated(RunnerState.Bear) || runner.IsStated(RunnerState.Crane) || runner.IsStated(RunnerState.Tiger) ||
                runner.IsStated(RunnerState.Deer) || runner.IsStated(RunnerState.Monkey))
            {
                if (_gameGui != null)
                {
                    _gameGui.ResetJishi();
                }
                citieNode.SetActive(false);
                xuepingNode.SetActive(false);
            }
            else
            {
                citieNode.SetActive(true);
                xuepingNode.SetActive(true);
            }
        }
        // The total is recomputed every frame from its parts. For example, a GoldValue of 1 with
        // 30 items plus a MonsterValue of 5 with 4 kills gives 30 + 20 = 50.
        GameData.GoldSum = GameData.GoldValue * GameData.LolipopPerGame + GameData.MonsterValue * GameData.MonsterNum;
    }

    void OnFingerUp(FingerUpEvent e)
    {
        // A touch counts as being in the right half when x divided by the screen width is above
        // 0.5. With left attack on, the right half is jump; with it off, the left half is jump.
        // The release clears the highlight of whichever button that half maps to.
        bool bPositionX = ((FingerEvent) e).Position.x / Screen.width > 0.5f ? true : false;
        if (bPositionX && GameData.bLeftAttackOp || !bPositionX && !GameData.bLeftAttackOp)
        {
            GetComponent<Runner>().gameGUI.ChangeJumpBtnState(false);
        }
        else
        {
            GetComponent<Runner>().gameGUI.ChangeAttackBtnState(false);
        }
    }

    private void OnFingerDown(FingerDownEvent e)
    {
        // filter when QTE show
        if (GetComponent<Runner>().gameGUI.IsQtePanelShow() || GetComponent<Runner>().gameGUI.IsCountDownPanelShow())
        {
            return;
        }

        // filter button event
        bool bInJumpRect = GetComponent<Runner>().gameGUI.IsInButtonRect(0, e);
        bool bInAttackRect = GetComponent<Runner>().gameGUI.IsInButtonRect(1, e);
        bool bInBianshenRect = GetComponent<Runner>().gameGUI.IsInButtonRect(2, e);
        bool bInXuepingRect = GetComponent<Runner>().gameGUI.IsInButtonRect(3, e);
        
        if (bInJumpRect || bInAttackRect || bInBianshenRect || bInXuepingRect)
        {
            Debug.Log("isInBianshen " + bInBianshenRect + " isInXueping" + bInXuepingRect);
            return;
        }

        // guide logic that trigger jump or attack 
        if (bGuideTriggered)
        {
            if (canTap)
            {
                // jump guide and mutli-jump guide and 
                if (iCurrentGuide == GameGUI.GUIDE_ID_JUMP ||
                    iCurrentGuide == GameGUI.GUIDE_ID_2JUMP_ONE ||
                    iCurrentGuide == GameGUI.GUIDE_ID_2JUMP_TWO ||
                    iCurrentGuide == GameGUI.GUIDE_ID_JUMPATTACK_JUMP)
                {
                    bool bPositionX = ((FingerEvent)e).Position.x / Screen.width > 0.5f ? true : false;
                    if (bPositionX && GameData.bLeftAttackOp || !bPositionX && !GameData.bLeftAttackOp)
                    {
                        Time.timeScale = oldTimeScale;
                        Time.fixedDeltaTime = oldFixedDeltaTime;

                        GameEventManager.TriggerTryJump();
                        GetComponent<Runner>().gameGUI.ChangeJumpBtnState(true);
                        // remove 首指
                        if (_gameGui != null)
                        {
                            _gameGui.HideShouZhi();
                        }
                        bGuideTriggered = false;
                        canTap = true;
                        iCurrentBookGO.SetActive(false);
                    }
                    return;
                }
                else if (iCurrentGuide == GameGUI.GUIDE_ID_CLEARENEMY)
                {
                    Time.timeScale = oldTimeScale;
                    Time.fixedDeltaTime = oldFixedDeltaTime;
                    
                    // remove 首指
                    if (_gameGui != null)
                    {
                        _gameGui.HideShouZhi();
                    }
                    bGuideTriggered = false;
                    canTap = true;
                    iCurrentBookGO.SetActive(false);
                    return;
                }
                else if (iCurrentGuide == GameGUI.GUIDE_ID_ATTACK ||
                         iCurrentGuide == GameGUI.GUIDE_ID_JUMPATTACK_ATTACK)
                {
                    bool bPositionX = ((FingerEvent)e).Position.x / Screen.width > 0.5f ? true : false;
                    if (bPositionX && GameData.bLeftAttackOp || !bPositionX && !GameData.bLeftAttackOp)
                    {
                        return;
                    }

                    Time.timeScale = oldTimeScale;
                    Time.fixedDeltaTime = oldFixedDeltaTime;
                    
                    // attack
                    if (this.attackState == AttackState.LongRange)
                    {

                        // A new 0.1 second one-shot timer is made when there is none or the last
                        // one has stopped. The attack then fires and clears canTriggerAttack, so
                        // further taps do nothing until the timer completes and
                        // OnAttackTimerComplete sets the flag again. This gives at most one
                        // long-range attack per 0.1 seconds.
                        if (attackTimer == null)
                        {
                            attackTimer = TimerManager.GetInstance().CreateTimer(0.1f, TimerType.Once, -1);
                            attackTimer.OnComplete += OnAttackTimerComplete;
                            attackTimer.Start();

                            canTriggerAttack = true;
                        }
                        else if (attackTimer.IsStop())      // if attack timer is stop 
                        {
                            attackTimer = null;
                            attackTimer = TimerManager.GetInstance().CreateTimer(0.1f, TimerType.Once, -1);
                            attackTimer.OnComplete += OnAttackTimerComplete;
                            attackTimer.Start();

                            canTriggerAttack = true;
                        }

                        if (canTriggerAttack && !SpecialCase() && !bFlyMode)
                        {
                            canTriggerAttack = false;
                            GameEventManager.TriggerAttack(this.attackState);

                            GetComponent<Runner>().gameGUI.ChangeAttackBtnState(true);
                        }
                    }
                    else if (this.attackState == AttackState.ShortRange)
                    {
                         if (!SpecialCase() && !bFlyMode)
                         {
                             GameEventManager.TriggerAttack(this.attackState);
                             GetComponent<Runner>().gameGUI.ChangeAttackBtnState(true);
                         }
                    }

                    // remove 首指
                    if (_gameGui == null)
                    {
                        // The GUI is looked up again here in case the lookup in Start found
                        // nothing.
                        _gameGui = GameObject.Find("GameGUI").GetComponent<GameGUI>();
                    }
                    if (_gameGui != null)
                    {
                        _gameGui.HideShouZhi();
                    }

                    // The book object is hidden so that the same guide cannot fire again.
                    bGuideTriggered = false;
                    canTap = true;
                    iCurrentBookGO.SetActive(false);
                }
            }

            return;
        }

        float interval = 0.1f;

        // In flappy-bird mode the token is never set here. After Init clears it, taps do not jump
        // or attack through this path.
        if (!this.bFlappyBird)
        {
            if (GameState.iCurrentState != GameState.GAMESTATE_PAUSED)
            {
                this.tapEnded = true;
            }
        }
        
        // A tap acts only when taps are allowed, the token is available and the camera reports
        // that movement is allowed. The token is spent at once.
        if (canTap == true && tapEnded == true && cameraTrack.CanMove)
        {
            tapEnded = false;

            {
                bool bPositionX = ((FingerEvent)e).Position.x / Screen.width > 0.5f ? true : false;
                if (bPositionX && GameData.bLeftAttackOp || !bPositionX && !GameData.bLeftAttackOp)
                {
                    GameEventManager.TriggerTryJump();
                    GetComponent<Runner>().gameGUI.ChangeJumpBtnState(true);
                }
                else
                {
                    if (attackState == AttackState.LongRange)
                    {

                        if (attackTimer == null)
                        {
                            attackTimer = TimerManager.GetInstance().CreateTimer(interval, TimerType.Once, -1);
                            attackTimer.OnComplete += OnAttackTimerComplete;
                            attackTimer.Start();

                            canTriggerAttack = true;
                        }
                        else if (attackTimer.IsStop())      // if attack timer is stop 
                        {
                            attackTimer = null;
                            attackTimer = TimerManager.GetInstance().CreateTimer(interval, TimerType.Once, -1);
                            attackTimer.OnComplete += OnAttackTimerComplete;
                            attackTimer.Start();

                            canTriggerAttack = true;
                        }

                        if (canTriggerAttack && !SpecialCase() && !bFlyMode)
                        {
                            canTriggerAttack = false;
                            GameEventManager.TriggerAttack(attackState);

                            GetComponent<Runner>().gameGUI.ChangeAttackBtnState(true);
                        }
                    }
                    else if (attackState == AttackState.ShortRange)
                    {
                        if (!SpecialCase() && !bFlyMode)
                        {
                            GameEventManager.TriggerAttack(attackState);
                            GetComponent<Runner>().gameGUI.ChangeAttackBtnState(true);
                        }
                    }
                }
            }
        }
    }

    void OnFingerMove(FingerMotionEvent e)
    {
        // Flappy-bird mode takes priority over fly mode. Moving and stationary fingers are routed
        // the same way.
        if (this.bFlappyBird)
        {
            HandleFlappyBirdGestures(e);
        }
        else if (this.bFlyMode)
        {
            HandleFlyModeGestures(e);
        }
    }

    void OnFingerStationary(FingerMotionEvent e)
    {
        if (this.bFlappyBird)
        {
            HandleFlappyBirdGestures(e);
        }
        else if (this.bFlyMode)
        {
            HandleFlyModeGestures(e);
        }
    }

    /// <summary>
    /// The first finger to start owns the flight, and other fingers are ignored until the owner
    /// lifts.
    /// </summary>
    void HandleFlappyBirdGestures(FingerMotionEvent e)
    {
        if (e.Phase == FingerMotionPhase.Started)
        {
            if (stationaryFingerIndex != -1)
            {
                return;
            }

            stationaryFingerIndex = e.Finger.Index;
        }
        else if (e.Phase == FingerMotionPhase.Updated && e.Finger.Index == stationaryFingerIndex)
        {
            //Fly upwards, but maintain a maximum speed and reset y velocity if falling downwards
            if (rigidbody.velocity.y < 0)
            {
                Vector3 velocity = rigidbody.velocity;
                velocity.y = 0;
                rigidbody.velocity = velocity;
            }
            rigidbody.AddForce(0, 12, 0, ForceMode.Force);
            if (rigidbody.velocity.y > 0.8f)
            {
                Vector3 velocity = rigidbody.velocity;
                velocity.y = 0.8f;
                rigidbody.velocity = velocity;
            }
        }
        else if (e.Phase == FingerMotionPhase.Ended && e.Finger.Index == stationaryFingerIndex)
        {
            // Releasing the owning finger gives a downward impulse of 20 and frees ownership for
            // the next finger.
            rigidbody.AddForce(0, -20, 0, ForceMode.Impulse);
            stationaryFingerIndex = -1;
        }
    }

    void HandleFlyModeGestures(FingerMotionEvent e)
    {
        // Each finger that starts is recorded and raises the fly-mode event, so several fingers
        // may be held at the same time.
        if (e.Phase == FingerMotionPhase.Started)
        {
            fingerIdxs.Add(e.Finger.Index);

            GameEventManager.TriggerFlyMode();
        }
        else if (e.Phase == FingerMotionPhase.Updated)
        {
            //Fly upwards, but maintain a maximum speed and reset y velocity if falling downwards
            if (rigidbody.velocity.y < 0)
            {
                Vector3 velocity = rigidbody.velocity;
                velocity.y = 0;
                rigidbody.velocity = velocity;
            }
            rigidbody.AddForce(0, 12, 0, ForceMode.Force);
            if (rigidbody.velocity.y > 0.8f)
            {
                Vector3 velocity = rigidbody.velocity;
                velocity.y = 0.8f;
                rigidbody.velocity = velocity;
            }
        }
        else if (e.Phase == FingerMotionPhase.Ended)
        {
            fingerIdxs.Remove(e.Finger.Index);

            // Fly mode ends only when the last recorded finger lifts. A small downward speed of
            // -0.1 then starts the descent.
            if (fingerIdxs.Count == 0)
            {
                GameEventManager.TriggerStopFlyMode();

                Vector3 velocity = rigidbody.velocity;
                velocity.y = -0.1f;
                rigidbody.velocity = velocity;
            }
        }
    }

    void FixedUpdate()
    {
        // Each physics step runs these parts in order: gravity, fly-mode strength drain, the
        // scripted jump rise, sprint hold, health drain and the death check.
        if (this.useGravity)
        {
            gravity = -9.8f * rigidbody.mass * gravityFactor;

            rigidbody.AddForce(0, gravity, 0, ForceMode.Force);
            
            if (bFlappyBird)
            {
                // In flappy-bird mode the fall speed is capped at 0.85.
                if (rigidbody.velocity.y < -0.85f)
                {
                    Vector3 velocity = rigidbody.velocity;
                    velocity.y = -0.85f;
                    rigidbody.velocity = velocity;
                }
            }
        }

        if (bFlyMode)
        {
            // Strength drains at 125 per second, so a fixed step of 0.02 costs 2.5, and a strength
            // of 100 lasts 0.8 seconds. At zero, fly mode is stopped.
            GetComponent<Runner>().strength -= Time.fixedDeltaTime * 125.0f;
            if (GetComponent<Runner>().strength <= 0)
            {
                GetComponent<Runner>().strength = 0;

                StopFlyMode();
            }
        }

        if (canJumpUp)
        {
            // The first jump uses index 0, the second index 1, and any later jump is clamped to
            // the last entry. A curJumpCount of 0 is clamped up to 0.
            int index = curJumpCount - 1;

            jumpDeltaTime += Time.fixedDeltaTime;

            if (index < 0)
                index = 0;
            if (index >= jumpUpTimes.Count)
                index = jumpUpTimes.Count - 1;

            if (jumpDeltaTime < jumpUpTimes[index])
            {
                // For example, with index 0 (a time of 0.25 and a height of 0.5) and 0.1 seconds
                // elapsed, progress is 0.4. With a linear curve the body sits 0.2 above
                // originalPosY.
                float riseProgress = 1.0f / jumpUpTimes[index] * jumpDeltaTime;
                float deltaHeight = jumpUpCurver.Evaluate(riseProgress) * jumpUpDeltaHeights[index];
                float targetY = originalPosY + deltaHeight;
                
                // The cap changes nothing on the second jump, because it starts from the same y.
                // It stops third and later jumps at the second jump's peak: a second jump from y
                // 1.0 sets the cap to 1.3, so a third jump starting at 1.2 and aiming for 1.5
                // stops at 1.3.
                if (index >= 1 && secondJumpHeight < targetY)
                {
                    targetY = secondJumpHeight;
                }

                transform.position = new Vector3(transform.position.x, targetY, transform.position.z);
            }
            else
            {
                // Once the rise time has passed, the body is snapped to the full height, the rise
                // ends and gravity takes over.
                float targetY = originalPosY + jumpUpDeltaHeights[index];
                
                if (index >= 1 && secondJumpHeight < targetY)
                {
                    targetY = secondJumpHeight;
                }

                transform.position = new Vector3(transform.position.x, targetY, transform.position.z);
                canJumpUp = false;
                jumpDeltaTime = 0;
                useGravity = true;
            }
        }

        // During a sprint, the speed is fixed, the vertical motion is removed and a fly animation
        // is kept playing. Once the rising coroutine has finished, y is pinned to the world height
        // of flyHeight.
        if (runner.IsStated(RunnerState.Sprint))
        {
            Vector3 velocity = rigidbody.velocity;
            velocity.x = sprintVeocity;
            velocity.y = 0f;
            rigidbody.velocity = velocity;

            if (!animation.IsPlaying("fly02") && !animation.IsPlaying("fly03") && !animation.IsPlaying("fly04"))
            {
                animation.Play("fly04");
            }

            if (bSprintRising == false)
            {
                Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
                Vector3 heightest = Camera.main.ViewportToWorldPoint(new Vector3(pos.x, flyHeight, pos.z));
                pos = this.transform.position;
                pos.y = heightest.y;
                transform.position = pos;
            }
        }

        // Health drains only outside beast forms, sprint and protection. The check comes before
        // the add, so each drain lands just over one second after the last. In the tutorial the
        // counter keeps running but nothing is taken.
        if (bStartCountLife &&
            !runner.IsStated(RunnerState.Crane) &&
            !runner.IsStated(RunnerState.Bear) &&
            !runner.IsStated(RunnerState.Tiger) &&
            !runner.IsStated(RunnerState.Monkey) &&
            !runner.IsStated(RunnerState.Deer) &&
            !runner.IsStated(RunnerState.Sprint) &&
            !runner.IsStated(RunnerState.Protection))
        {
            if (lifecounter > 1.0f && !GameState.isTutorialMode)
            {
                PetAttribute pet = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
                // The drain is 1 scaled down by the pet's curSlowEnergy. A value of 0.2 removes
                // 0.8 per second.
                runner.lifeHP -= 1.0f * (1 - pet.curSlowEnergy);

                lifecounter = 0.0f;
            }

            lifecounter += Time.fixedDeltaTime;
        }

        // This check runs every physics step. The bHandleFailLevel flag makes sure the failure
        // sequence and its mission report start only once.
        if (Mathf.Approximately(runner.lifeHP, 0) || runner.lifeHP < 0)
        {
            if (!bHandleFailLevel)
            {
                StartCoroutine(HandleFailLevel(false, false));
                if (GameState.isAdventureMode)
                {
                    TDGAUtils.GetInstance().OnMissionFailed("GK" + AdventureLevelData.iCurrentLevel, "LessHP");
                }
            }
        }
    }

    /// <summary>
    /// HandleFailLevel sets this when the failure sequence starts. Clearing it through
    /// EnableHandleFailLevel lets a later zero-health state start the sequence again.
    /// </summary>
    private bool bHandleFailLevel = false;

    public void EnableHandleFailLevel(bool enable)
    {
        this.bHandleFailLevel = enable;
    }

    private IEnumerator HandleFailLevel(bool displayRedScreen, bool shakeScreen)
    {
        // Taps stop and the body is frozen in x and y, so the runner stays where it died.
        bHandleFailLevel = true;
        canTap = false;
        rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
        rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;

        float delay = 0.6f;
        
        // stop particle 
        if (GameState.isAdventureMode)
        {
            GetComponent<RunnerParticles>().StopMoveParticles();
            GetComponent<AnimController>().Weak();
            delay = 1.5f;
        }
        else
        {
            GetComponent<AnimController>().Died();
        }
        GetComponent<RunnerParticles>().PlayDeadEffect();

        if (displayRedScreen)
        {
            GetComponent<Runner>().gameGUI.EnableRedBlood(true);

            // The red screen is hidden again when this 0.3 second timer ticks.
            Timer timer = TimerManager.GetInstance().CreateTimer( 0.3f, TimerType.Once, -1);
            timer.Tick += HideRedBlood;
            timer.Start();
        }
        
        if (shakeScreen)
        {
            iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.1f, 0.1f, 0), 0.8f);
        }

        SoundManager.PlaySfxDie();
        
        yield return new WaitForSeconds(delay);

        // In adventure mode the result scene loads with the level marked as not done. Otherwise
        // the rebirth path runs.
        if (GameState.isAdventureMode)
        {
            GameState.isAdventrueLevelDone = false;

            Application.LoadLevel("AdvenResultScene"); 
        }
        else
        {
            StartCoroutine(OnGameReborn());
        }
    }

    private void JumpUp()
    {
        // This runs from the Jumped and JumpTwo events that Jump raises, so curJumpCount already
        // includes this jump. Gravity is turned off here so that FixedUpdate controls the rise.
        originalPosY = transform.position.y;

        if (curJumpCount == 2)
        {
            secondJumpHeight = originalPosY + jumpUpDeltaHeights[1];
        }
        
        canJumpUp = true;
        useGravity = false;
        jumpDeltaTime = 0;
    }
    
    void OnCollisionEnter(Collision col)
    {
        // Each tag is handled differently. SideOfCube reads the first contact to tell which side
        // of the runner was hit.
        if (col.collider.CompareTag(TagManager.Ground))
        {
            string side = SideOfCube(col);
            // A landing counts only on the top side and only when the runner is not already
            // running. Fly mode and any spring arc are ended first.
            if (side == "up" && this.actionState != ActionState.Run)
            {
                if (this.bFlyMode)
                {
                    StopFlyMode();
                }
                if (springTweener != null)
                {
                    CompleteSpring();
                }

                // In the dungeon and castle screens the platform's parent dips 0.02 and comes
                // back: two yoyo loops of 0.15 seconds each.
                if (twTouchGround == null && (GameState.iCurrentScreenId == GameState.GAMESCREEN_DUNGEON ||
                     GameState.iCurrentScreenId == GameState.GAMESCREEN_CASTLE))
                {
                    twTouchGround = HOTween.To(col.transform.parent, 0.15f,
                        new TweenParms().Prop("position", new Vector3(0, -0.02f, 0), true)
                                        .Loops(2, LoopType.Yoyo)
                                        .Ease(EaseType.EaseInOutQuad)
                                        .OnComplete(() => { twTouchGround = null; }));
                    
                    if (GameState.iCurrentScreenId == GameState.GAMESCREEN_FOREST)
                    {
                        PlantMogu[] children = col.transform.GetComponentsInChildren<PlantMogu>();
                        for (int i = 0; i < children.Length; i++)
                        {
                            children[i].PlayShake();
                        }
                    }
                }
                
                GameEventManager.TriggerLanded();
                // A landing with no health left plays the weak animation instead of running on.
                if (Mathf.Approximately(GetComponent<Runner>().lifeHP, 0) || GetComponent<Runner>().lifeHP < 0)
                {
                    GetComponent<AnimController>().Weak();
                }
                else
                {
                    ReadyToRun();
                }
            }
            else if (side == "back")
            {
                frontCollider = col;
                StopRunning();
            }
            else if (side == "down")
            {
                canJumpUp = false;
                jumpDeltaTime = 0;
                useGravity = true;
            }
        }
        else if (col.collider.CompareTag(TagManager.Monster))
        {
            // The side is recorded now because the later parting has no contact points. Collision
            // with this monster is then turned off so the runner passes through, and damage comes
            // on exit.
            monsterSide = SideOfCube(col);
            Physics.IgnoreCollision(collider, col.collider);
        }
        else if (col.collider.CompareTag(TagManager.Car))
        {
            string side = SideOfCube(col);
            // Cars and road blocks hurt only when they are hit head-on at the runner's back side.
            // Landing on top of one does nothing here.
            if (side == "back")
            {
                Hurt(col);
            }
        }
        else if (col.collider.CompareTag(TagManager.RoadBlock))
        {
            string side = SideOfCube(col);
            if(side == "back")
            {
                Hurt(col);
            }
        }
        else if (col.collider.CompareTag(TagManager.OilTank))
        {
            Transform explosion = PoolManager.Pools["ParticlePool"].Spawn("baozha");
            // The explosion is placed 0.1 above the tank's centre and moved toward -z by half the
            // tank's x size. The tank is disabled before Hurt so it cannot hit twice.
            explosion.position = col.collider.bounds.center + new Vector3(0, 0.1f, -col.collider.bounds.size.x * 0.5f);
            col.collider.enabled = false;
            SoundManager.PlayExposionSound();
            col.gameObject.SetActive(false);
            Hurt(col);
        }
        else if (col.collider.CompareTag(TagManager.Spring))
        {
            string side = SideOfCube(col);
            // Landing on top of a spring launches a spring jump with that spring's settings.
            // Running into its back side blocks the runner like a wall.
            if (side == "up")
            {
                Vector3 dest = col.gameObject.GetComponent<Spring>().dest;
                float dist = col.gameObject.GetComponent<Spring>().springDist;
                float height = col.gameObject.GetComponent<Spring>().springHeight;
                float duration = col.gameObject.GetComponent<Spring>().springDuration;

                this.StartCoroutine(SpringJump(dest, dist, height, duration));
            }
            else if (side == "back")
            {
                frontCollider = col;
                StopRunning();
            }
        }
        else if (col.collider.CompareTag(TagManager.ZSpring))
        {
            Vector3 zspringDest = col.gameObject.GetComponent<ZSpring>().dest.position;
            float zspringDuration = col.gameObject.GetComponent<ZSpring>().springDuration;
            float zspringHeight = col.gameObject.GetComponent<ZSpring>().springHeight;

            StartCoroutine(ZSpringJump(zspringDest, zspringHeight, zspringDuration));
        }
        else if (col.collider.CompareTag(TagManager.Bullet))
        {
            // The bullet's collider is disabled before Hurt so the same bullet cannot hit again.
            col.collider.enabled = false;
            Hurt(col);
        }
        else if (col.collider.CompareTag(TagManager.BonusBox))
        {
            // A bonus box is destroyed, leaves an effect at its position and bounces the runner
            // upward.
            col.collider.enabled = false;
            Destroy(col.gameObject);
            GameObject go = (GameObject)Instantiate(Resources.Load("muxiang/mxbaoza_1", typeof(GameObject)));
            go.transform.position = col.transform.position;
            Rebound();
            SoundManager.PlayStepBoxSound();
        }
    }

    void OnCollisionExit(Collision col)
    {
        // Leaving ground while moving down marks the start of a fall.
        if (string.Compare(col.collider.tag, TagManager.Ground) == 0)
        {
            if (rigidbody.velocity.y < 0)
            {
                actionState = ActionState.Falled;
                GameEventManager.TriggerFalled();
            }
        }
        else if (col.collider.CompareTag(TagManager.Monster))
        {
            // Damage from a monster comes 0.25 seconds after parting, or at once under protection.
            float delay = 0.25f;
            if (runner.IsStated(RunnerState.Protection))
            {
                delay = 0.0f;
            }
            
            StartCoroutine(DelayHandleTouchMonster(col, delay));
        }
    }

    IEnumerator DelayHandleTouchMonster(Collision col, float delay = 0)
    {
        // Only a recorded top or back side hurts: top at once, back after the delay. Any other
        // side causes no damage.
        string side = monsterSide;
        if (side == "up")
        {
            Hurt(col);
            yield return null;
        }
        else if (side == "back")
        {
            yield return new WaitForSeconds(delay);
            Hurt(col);
        }
    }
    
    void OnTriggerEnter(Collider other)
    {
        // A ZSpring with a dest flies straight to that point. One without a dest follows the
        // HOPath path on the trigger object, using the spring's roll animation, easing and camera
        // trick.
        if (other.tag == TagManager.ZSpring)
        {
            if (other.gameObject.GetComponent<ZSpring>().dest != null)
            {
                Vector3 zspringDest = other.gameObject.GetComponent<ZSpring>().dest.position;
                float zspringDuration = other.gameObject.GetComponent<ZSpring>().springDuration;
                float zspringHeight = other.gameObject.GetComponent<ZSpring>().springHeight;
                StartCoroutine(ZSpringJump(zspringDest, zspringHeight, zspringDuration));
            }
            else
            {
                float duration = other.gameObject.GetComponent<ZSpring>().springDuration;
                string anim = other.gameObject.GetComponent<ZSpring>().GetRollOverName();
                EaseType easeType = other.gameObject.GetComponent<ZSpring>().easyType;
                string cameraTrickName = other.GetComponent<ZSpring>().GetCameraTrickName();
                bool orient2Path = other.gameObject.GetComponent<ZSpring>().orientToPath;
                StartCoroutine(ZSpringJump(other.gameObject, duration, anim, easeType, orient2Path, cameraTrickName));
            }
        }
        else if (other.tag == TagManager.LinearSpring)
        {
            // A trigger without its own LinearSpring is a Mushroom in a group. Its waypoints,
            // duration and camera trick come from the group's start object, chosen by idInGroup.
            if (other.GetComponent<LinearSpring>() == null)
            {
                GameObject startGo = other.GetComponent<Mushroom>().startGo;
                int idInGroup = other.GetComponent<Mushroom>().idInGroup;
                Vector3[] wayPoints = startGo.GetComponent<LinearSpring>().GetWayPoints(idInGroup);
                float duration = startGo.GetComponent<LinearSpring>().duration;
                bool useCurve = startGo.GetComponent<LinearSpring>().useCurve;
                string cameraTrickName = startGo.GetComponent<LinearSpring>().GetCameraTrickName();
                StartCoroutine(this.LinearSpring(wayPoints, duration, useCurve, cameraTrickName));
            }
            else
            {
                Vector3[] wayPoints = other.GetComponent<LinearSpring>().GetWayPoints();
                float duration = other.GetComponent<LinearSpring>().duration;
                bool useCurve = other.GetComponent<LinearSpring>().useCurve;
                string cameraTrickName = other.GetComponent<LinearSpring>().GetCameraTrickName();
                StartCoroutine(this.LinearSpring(wayPoints, duration, useCurve, cameraTrickName));
            }
        }
        else if (other.tag == TagManager.StopCamera)
        {
            StartCoroutine(FinishLevel());
        }
        else if (other.tag == TagManager.StopCameraTutorial)
        {
            runner.AppendState(RunnerState.ReachEndPoint);
            rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
            GameEventManager.TriggerIdled();

            playIdle = true;
            canTap = false;

            bStartCountLife = false;

            //添加礼花动画
            GameObject uiroot = GameObject.Find("UI Root");
            if (uiroot != null)
            {
                Object prefab = Resources.Load("UI/caidai");
                GameObject effect = (GameObject) Object.Instantiate(prefab);
                effect.transform.parent = uiroot.transform;
                effect.transform.localPosition = new Vector3(0, -50, 0);
                effect.transform.localScale = new Vector3(600, 600, 1);
                prefab = null;
            }

            SoundManager.PlayAdventureVicSound();
            SoundManager.PlaySfxFireworks();
        }
        else if (other.tag == TagManager.GuankaEnd)
        {
            // Reaching this end loads the result scene at once and marks the level done.
            runner.AppendState(RunnerState.ReachEndPoint);
            TDGAUtils.GetInstance().OnMissionCompleted("GK" + AdventureLevelData.iCurrentLevel);

            Application.LoadLevel("AdvenResultScene");
            GameState.isAdventrueLevelDone = true;
        }
        else if (other.tag == TagManager.BloodVial)
        {
            SoundManager.PlaySfxAddBlood();

            // The heal is XuepingHP times 1 plus the pet's curXuepingBuf, capped at MaxLifeHP. For
            // example, with HP at 60, XuepingHP at 30 and a buff of 0.5, the total is 105, which
            // is capped to a MaxLifeHP of 100.
            float healedHP = GetComponent<Runner>().lifeHP;
            PetAttribute pet = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
            healedHP += GameData.XuepingHP * (1 + pet.curXuepingBuf);
            if (healedHP > GameData.MaxLifeHP)
            {
                GetComponent<Runner>().lifeHP = GameData.MaxLifeHP;
            }
            else
            {
                GetComponent<Runner>().lifeHP = healedHP;
            }

            Destroy(other.gameObject);

            Object prefab = Resources.Load("Props/daxin");
            GameObject effect = (GameObject) Object.Instantiate(prefab);
            effect.transform.position = other.transform.position + new Vector3(0, 0.1f, 0);

            GameObject uiroot = GameObject.Find("UI Root");
            GameObject lifeBar = GameObject.Find("UI Root/Life Progress Bar");
            if (uiroot != null && lifeBar != null)
            {
                prefab = Resources.Load("Props/ssxx");
                GameObject stars = (GameObject) Object.Instantiate(prefab);
                Vector3 rotation = stars.transform.localEulerAngles;
                Vector3 scale = stars.transform.localScale;
                stars.transform.parent = uiroot.transform;
                stars.transform.localScale = scale;
                stars.transform.localEulerAngles = rotation;

                float resWidth = 1920f;
                float resHeight = 1080f;

                // The viewport position is mapped onto a 1920 by 1080 UI space centred on zero.
                // Values above 0.5 become x times 960, and others become minus x times 960, so 0.7
                // gives 672 and 0.3 gives -288.
                Vector3 fromStarScreenPosBase = Camera.main.WorldToViewportPoint(other.transform.position);
                fromStarScreenPosBase.x = fromStarScreenPosBase.x > 0.5f ? fromStarScreenPosBase.x * resWidth / 2 : -fromStarScreenPosBase.x * resWidth / 2;
                fromStarScreenPosBase.y = fromStarScreenPosBase.y > 0.5f ? fromStarScreenPosBase.y * resHeight / 2 : -fromStarScreenPosBase.y * resHeight / 2;
                
                
                stars.transform.localPosition = new Vector3(fromStarScreenPosBase.x, fromStarScreenPosBase.y, 0);
                // The stars fly for one second to the life bar's local position, shifted 50 to the
                // right.
                HOTween.To(stars.transform, 1.0f, new TweenParms().Prop("localPosition",
                    lifeBar.transform.localPosition + new Vector3(50, 0, 0), false).
                    OnComplete(FlyingStarsComplete,lifeBar.transform));

                // A pooled praise effect is shown at the UI centre on the UI layer, turned 180
                // degrees and scaled by 1000.
                GameObject praiseEffect = PoolManager.Pools["ParticlePool"].Spawn("shuaidaile").gameObject;
                praiseEffect.transform.parent = uiroot.transform;
                praiseEffect.transform.localPosition = Vector3.zero;
                praiseEffect.transform.localEulerAngles = new Vector3(0, 180, 0);
                praiseEffect.transform.localScale = new Vector3(1000, 1000, 1000);
                praiseEffect.layer = uiroot.layer;

                if (_gameGui != null)
                {
                    _gameGui.ShowTouxiang();
                }
            }
            GameObject healEffect = PoolManager.Pools["ParticlePool"].Spawn("jiaxue").gameObject;

            healEffect.transform.parent = this.transform;
            healEffect.transform.localPosition = Vector3.zero;
            healEffect.transform.localEulerAngles = new Vector3(0, 125, 0);

            prefab = null;
        }
        else if (other.tag == TagManager.GuideBook)
        {
            iCurrentBookGO = other.gameObject;
            bGuideTriggered = true;

            // The guide id is whatever follows the first nine characters of the object name. A
            // failed parse leaves 0, and a name shorter than nine characters makes Substring
            // throw.
            string guideIdText = other.gameObject.name.Substring(9);
            int guideId = 0;
            int.TryParse(guideIdText, out guideId);
            if (guideId == GameGUI.GUIDE_ID_JUMP)
            {
                canTap = true;

                // Time is frozen by setting the time scale to 0, and the fixed step is scaled by
                // the same value. Both saved values are restored when the matching tap arrives in
                // OnFingerDown. The same steps repeat for each guide id below.
                oldTimeScale = Time.timeScale;
                oldFixedDeltaTime = Time.fixedDeltaTime;
                Time.timeScale = 0.0f;
                Time.fixedDeltaTime *= Time.timeScale;
                
                iCurrentGuide = GameGUI.GUIDE_ID_JUMP;
            }
            else if (guideId == GameGUI.GUIDE_ID_2JUMP_ONE)
            {
                canTap = true;
                
                oldTimeScale = Time.timeScale;
                oldFixedDeltaTime = Time.fixedDeltaTime;
                Time.timeScale = 0.0f;
                Time.fixedDeltaTime *= Time.timeScale;

                iCurrentGuide = GameGUI.GUIDE_ID_2JUMP_ONE;
            }
            else if (guideId == GameGUI.GUIDE_ID_2JUMP_TWO)
            {
                canTap = true;

                oldTimeScale = Time.timeScale;
                oldFixedDeltaTime = Time.fixedDeltaTime;
                Time.timeScale = 0.0f;
                Time.fixedDeltaTime *= Time.timeScale;

                iCurrentGuide = GameGUI.GUIDE_ID_2JUMP_TWO;
            }
            else if (guideId == GameGUI.GUIDE_ID_ATTACK)
            {
                canTap = true;

                oldTimeScale = Time.timeScale;
                oldFixedDeltaTime = Time.fixedDeltaTime;
                Time.timeScale = 0.0f;
                Time.fixedDeltaTime *= Time.timeScale;

                iCurrentGuide = GameGUI.GUIDE_ID_ATTACK;
            }
            else if (guideId == GameGUI.GUIDE_ID_JUMPATTACK_JUMP)
            {
                canTap = true;

                oldTimeScale = Time.timeScale;
                oldFixedDeltaTime = Time.fixedDeltaTime;
                Time.timeScale = 0.0f;
                Time.fixedDeltaTime *= Time.timeScale;

                iCurrentGuide = GameGUI.GUIDE_ID_JUMPATTACK_JUMP;
            }
            else if (guideId == GameGUI.GUIDE_ID_JUMPATTACK_ATTACK)
            {
                canTap = true;

                oldTimeScale = Time.timeScale;
                oldFixedDeltaTime = Time.fixedDeltaTime;
                Time.timeScale = 0.0f;
                Time.fixedDeltaTime *= Time.timeScale;

                iCurrentGuide = GameGUI.GUIDE_ID_JUMPATTACK_ATTACK;
            }
            else if (guideId == GameGUI.GUIDE_ID_CLEARENEMY)
            {
                canTap = true;

                oldTimeScale = Time.timeScale;
                oldFixedDeltaTime = Time.fixedDeltaTime;
                Time.timeScale = 0.0f;
                Time.fixedDeltaTime *= Time.timeScale;
                
                iCurrentGuide = GameGUI.GUIDE_ID_CLEARENEMY;
            }
            
            if (_gameGui != null)
            {
                // The hand hint is shown for whatever id was parsed, even one that matches no
                // branch above.
                _gameGui.SetShouzhi(guideId);
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        // Staying inside this box blocks taps on every physics step, except before a run starts or
        // while a guide is waiting. Nothing here lets taps back in.
        if (other.tag == TagManager.DisableTapBox)
        {
            if (isGameOver || bGuideTriggered)
            {
                return;
            }
            canTap = false;
        }
    }

    // add xuqping from buttle stone
    public void AddXuePing()
    {
        // sound effect for xueping
        SoundManager.PlaySfxAddBlood();

        // This follows the same heal and star flight as the blood vial trigger, but starts from
        // the runner's own position, removes no object and shows no praise effect.
        float healedHP = GetComponent<Runner>().lifeHP;
        PetAttribute pet = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
        healedHP += GameData.XuepingHP * (1 + pet.curXuepingBuf);
        if (healedHP > GameData.MaxLifeHP)
        {
            GetComponent<Runner>().lifeHP = GameData.MaxLifeHP;
        }
        else
        {
            GetComponent<Runner>().lifeHP = healedHP;
        }

        Object prefab = Resources.Load("Props/daxin");
        GameObject effect = (GameObject)Object.Instantiate(prefab);
        effect.transform.position = runner.transform.position + new Vector3(0, 0.1f, 0);

        GameObject uiroot = GameObject.Find("UI Root");
        GameObject lifeBar = GameObject.Find("UI Root/Life Progress Bar");
        if (uiroot != null && lifeBar != null)
        {
            prefab = Resources.Load("Props/ssxx");
            GameObject stars = (GameObject)Object.Instantiate(prefab);
            Vector3 rotation = stars.transform.localEulerAngles;
            Vector3 scale = stars.transform.localScale;
            stars.transform.parent = uiroot.transform;
            stars.transform.localScale = scale;
            stars.transform.localEulerAngles = rotation;

            float resWidth = 1920f;
            float resHeight = 1080f;

            Vector3 fromStarScreenPosBase = Camera.main.WorldToViewportPoint(runner.transform.position);
            fromStarScreenPosBase.x = fromStarScreenPosBase.x > 0.5f ? fromStarScreenPosBase.x * resWidth / 2 : -fromStarScreenPosBase.x * resWidth / 2;
            fromStarScreenPosBase.y = fromStarScreenPosBase.y > 0.5f ? fromStarScreenPosBase.y * resHeight / 2 : -fromStarScreenPosBase.y * resHeight / 2;

            
            stars.transform.localPosition = new Vector3(fromStarScreenPosBase.x, fromStarScreenPosBase.y, 0);
            HOTween.To(stars.transform, 1.0f, new TweenParms().Prop("localPosition",
                lifeBar.transform.localPosition + new Vector3(50, 0, 0), false).
                OnComplete(FlyingStarsComplete,lifeBar.transform));
        }

        GameObject healEffect = PoolManager.Pools["ParticlePool"].Spawn("jiaxue").gameObject;

        healEffect.transform.parent = this.transform;
        healEffect.transform.localPosition = Vector3.zero;
        healEffect.transform.localEulerAngles = new Vector3(0, 125, 0);

        prefab = null;
    }

    private void FlyingStarsComplete(TweenEvent e)
    {
    }
    
    public ActionState GetActionState()
    {
        return actionState;
    }

    void GameStart()
    {
        // This answers the GameStart event: the body is frozen as kinematic, and playIdle lets
        // Update start the run on the first touch.
        rigidbody.isKinematic = true;

        GameEventManager.TriggerIdled();
        //Send event to other modular to play idle action
        playIdle = true;
        GameEventManager.TriggerPlayIdle();
    }

    void GameOver()
    {
        // After this, Update returns early, and since playIdle is false even touches are ignored.
        isGameOver = true;
        canMove = false;
        playIdle = false;
        canChangeSpeed = false;
        bStartCountLife = false;
    }

    void Init()
    {
        // Resets the flags for a new run and looks up the camera tracker. It must run before
        // anything uses cameraTrack.
        curJumpCount = 0;
        this.tapEnded = false;
        canTap = true;
        canMove = true;
        useGravity = true;
        canChangeSpeed = true;
        bSprintRising = false;

        //find and load Camera script
        cameraTrack = Camera.main.GetComponent<CameraTrack>();
        if (cameraTrack == null)
        {
            Debug.LogError("There isn't a CameraTrack component attach to camera.");
        }
    }
    
    IEnumerator SpringJump(Vector3 dest, float dist, float height, float duration)
    {
        // The spring's settings are copied into the public fields that the path below reads.
        this.springDist = dist;
        this.springHeight = height;
        this.springDuration = duration;

        actionState = ActionState.Spring;
        SoundManager.PlayJump();
        
        GameEventManager.TriggerHuddleUp();
        // The body becomes kinematic so that the tween alone moves it along the arc.
        canMove = false;
        rigidbody.isKinematic = true;
        Vector3[] waypoints = new Vector3[3];
        waypoints[0] = Vector3.zero;
        // The points are offsets from the current position. With no dest, a distance of 2 and a
        // height of 0.5 give (0,0,0), (1,0.5,0) and (2,0,0). With a runner at the origin, a dest
        // of (4,1,0) and the same height, the mid point is (2,1.5,0).
        if (dest == Vector3.zero)
        {
            waypoints[1] = new Vector3(springDist / 2, springHeight, 0);
            waypoints[2] = new Vector3(springDist, 0, 0);
        }
        else
        {
            Vector3 relativeDest = dest - transform.position;
            waypoints[1] = new Vector3(relativeDest.x / 2, relativeDest.y + springHeight, relativeDest.z / 2);
            waypoints[2] = relativeDest;
        }
        this.springTweener = HOTween.To(
            this.transform,
            springDuration,
            new TweenParms()
                .Prop("position", new PlugVector3Path(waypoints, EaseType.Linear, true, PathType.Curved))
        );

        // After the full duration the spring is completed here, unless a landing has already done
        // so.
        yield return new WaitForSeconds(springDuration);
        CompleteSpring();
    }

    private void CompleteSpring()
    {
        // An unfinished tween is killed so that it stops moving the body. Dropping the reference
        // tells the landing code that no arc is running.
        if (springTweener != null && springTweener.isComplete == false)
        {
            HOTween.Kill(springTweener);
        }
        this.springTweener = null;
        
        useGravity = true;
        rigidbody.isKinematic = false;

        // The runner leaves the spring with a fixed forward-and-down speed of (1.5, -2, 0) and
        // falls until it lands.
        rigidbody.velocity = new Vector3(1.5f, -2f, 0f);
    }

    IEnumerator ZSpringJump(GameObject other, float duration, string animtype, EaseType easeType, bool orientToPath, string cameraTrickName)
    {
        // The z of the last path point is used as the sideways offset of the jump. The camera
        // follows by the same amount.
        Vector3[] pathPoints = other.GetComponent<HOPath>().Points;
        float deltaZ = pathPoints[pathPoints.Length - 1].z;
        float destZ = transform.position.z + deltaZ;

        actionState = ActionState.Spring;
        SoundManager.PlayJump();
        
        // The entry of rollOverName that matches picks which huddle event fires. The second and
        // third variants are told the duration.
        if (animtype == AnimController.rollOverName[0])
        {
            GameEventManager.TriggerHuddleUp();
        }
        else if (animtype == AnimController.rollOverName[1])
        {
            GameEventManager.TriggerHuddleUp2(duration);
        }
        else if (animtype == AnimController.rollOverName[2])
        {
            GameEventManager.TriggerHuddleUp3(duration);
        }

        canMove = false;
        rigidbody.velocity = Vector3.zero;
        rigidbody.isKinematic = true;
        canTap = false;
        // The runner snaps to the trigger's position so that the relative path starts from there.
        transform.position = other.transform.position;
        if (orientToPath)
        {
            Debug.Log("not turnBack");
            // With orientToPath the runner turns along the path while flying, and ZJumpComplete
            // straightens it afterwards. Both tweens update in FixedUpdate and call OnUpdate.
            HOTween.To(transform, duration,
                new TweenParms().Prop("position",
                    other.GetComponent<HOPath>().MakePlugVector3Path().OrientToPath(), true)
                    .Ease(easeType)
                    .UpdateType(UpdateType.FixedUpdate)
                    .OnUpdate(OnUpdate, duration));
        }
        else
        {
            HOTween.To(transform, duration,
                new TweenParms().Prop("position", other.GetComponent<HOPath>().MakePlugVector3Path(), true)
                    .Ease(easeType)
                    .UpdateType(UpdateType.FixedUpdate)
                    .OnUpdate(OnUpdate, duration));
        }
        
        iTween.EaseType easetype = iTween.EaseType.linear;
        float deltaTime = 0.2f;
        // The camera move lasts 0.2 seconds longer than the jump, or 0.1 seconds shorter when
        // moving toward -z. With a duration of 1 and a deltaZ of -2, the camera shifts -2 in z
        // over 0.9 seconds.
        if (deltaZ < 0)
        {
            deltaTime = -0.1f;
        }
        iTween.MoveTo(Camera.main.gameObject,
            iTween.Hash("z", deltaZ + Camera.main.transform.position.z, "time", duration + deltaTime, "easetype",
                easetype));

        yield return new WaitForSeconds(duration);

        // Afterwards the runner faces forward again, regains physics, movement and taps, and moves
        // on at speed (1, 0, 0).
        ZJumpComplete(destZ);
        useGravity = true;
        rigidbody.isKinematic = false;
        canMove = true;
        canTap = true;

        rigidbody.velocity = new Vector3(1.0f, 0f, 0f);
    }

    //Z 方向弹簧子弹
    IEnumerator ZSpringJump(Vector3 zspringDest, float zspringHeight, float zspringDuration)
    {
        actionState = ActionState.Spring;
        SoundManager.PlayJump();
        
        GameEventManager.TriggerHuddleUp();
        canMove = false;
        rigidbody.isKinematic = true;
        // The mid point lies halfway to the destination, raised by the spring height. A start at
        // (0,0,0), a dest of (2,0,4) and a height of 1 give a mid point of (1,1,2).
        Vector3 middleVec = zspringDest - transform.position;
        middleVec.x = middleVec.x * 0.5f + transform.position.x;
        middleVec.y = middleVec.y * 0.5f + transform.position.y + zspringHeight;
        middleVec.z = middleVec.z * 0.5f + transform.position.z;
        Vector3[] waypoints = new Vector3[3];
        waypoints[0] = transform.position;
        waypoints[1] = middleVec;
        waypoints[2] = zspringDest;

        canTap = false;
        HOTween.To(transform, zspringDuration,
            new TweenParms().Prop("position",
                new PlugVector3Path(waypoints, EaseType.Linear, false, PathType.Linear))
                .UpdateType(UpdateType.FixedUpdate)
                .OnUpdate(OnUpdate, zspringDuration));

        iTween.EaseType easetype = iTween.EaseType.linear;
        float deltaTime = 0.2f;
        float deltaZ = zspringDest.z - transform.position.z;
        if(deltaZ < 0)
        {
            deltaTime = -0.1f;
        }
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("z", deltaZ + Camera.main.transform.position.z, "time", zspringDuration + deltaTime, "easetype", easetype));

        yield return new WaitForSeconds(zspringDuration);

        // canMove is left false here and comes back when a landing calls ReadyToRun. The forward
        // speed is added to whatever velocity remains.
        ZJumpComplete(waypoints[waypoints.Length-1].z);
        useGravity = true;
        rigidbody.isKinematic = false;
        canTap = true;

        rigidbody.velocity += new Vector3(1.0f, 0f, 0f);
    }

    void OnUpdate(TweenEvent data)
    {
        if(null != data)
        {
            // Once 95 percent of the tween has elapsed, the body is made dynamic so that physics
            // can take over for the last frames.
            float duration = (float)(data.parms[0]);

            if (data.tween.elapsed / data.tween.duration > 0.95f)
            {
                rigidbody.isKinematic = false;
            }
        }

        // Keeps the roll animation playing for the whole flight.
        if (false == animation.IsPlaying("roll over"))
            animation.Play("roll over");
    }

    //Z-axis踩壳动画
    private void ZJumpStart()
    {
        if (false == animation.IsPlaying("roll over02"))
            animation.Play("roll over02");
    }

    private void ZJumpComplete(float zPos)
    {
        // Sets the same forward-facing rotation that ReadyToRun uses, undoing any turn from
        // OrientToPath.
        transform.eulerAngles = new Vector3(0, 90, 0);
    }

    IEnumerator LinearSpring(Vector3[] wayPoints, float duration, bool useCurve, string cameraTrickName)
    {
        actionState = ActionState.Spring;
        SoundManager.PlayJump();

        GameEventManager.TriggerHuddleUp();
        // The camera trick name is sent as a message to the main camera, with this transform as
        // the argument. The same trick is stopped at the end.
        if (cameraTrickName != string.Empty)
        {
            Camera.main.gameObject.SendMessage(cameraTrickName, transform);
        }

        canMove = false;
        rigidbody.isKinematic = true;
        canTap = false;

        // The waypoints are absolute positions, joined by straight lines or by a curve when
        // useCurve is set.
        PathType pathType = PathType.Linear;
        if (useCurve)
        {
            pathType = PathType.Curved;
        }

        Tweener pathTweener = HOTween.To(transform, duration,
            new TweenParms().Prop("position",
                new PlugVector3Path(wayPoints, EaseType.Linear, false, pathType))
                .UpdateType(UpdateType.FixedUpdate)
                .OnUpdate(OnUpdate, duration));

        yield return new WaitForSeconds(duration);

        ZJumpComplete(wayPoints[wayPoints.Length-1].z);
        // A tween still running after the wait is killed so it cannot fight the physics that
        // resumes below.
        if (pathTweener != null && pathTweener.isComplete == false)
        {
            HOTween.Kill(pathTweener);
        }
        pathTweener = null;
        useGravity = true;
        rigidbody.isKinematic = false;
        canTap = true;

        rigidbody.velocity = Vector3.zero;
        rigidbody.velocity += new Vector3(1.0f, 0f, 0f);

        if (cameraTrickName != string.Empty)
        {
            Camera.main.gameObject.GetComponent<CameraTrick>().StopTrick(null);
        }
    }

    private void Jump()
    {
        if (IsEnableJump() == false)
        {
            return;
        }

        // When a wall ahead is ground or a spring and ground lies within 10 units below, the
        // runner's layer stops colliding with the wall's whole layer so the jump can rise past it.
        // ResetCollision undoes this once the runner falls.
        if (frontCollider != null && frontCollider.collider != null)
        {
            string tag = frontCollider.collider.tag;
            if (tag == TagManager.Ground || tag == TagManager.Spring)
            {
                if (OnThePlatform())
                {
                    Physics.IgnoreLayerCollision(this.gameObject.layer, frontCollider.gameObject.layer);
                }
            }
        }

        curJumpCount += 1;

        float velocityX = baseVelocity;
        // The velocity is reset to pure forward motion so the scripted rise starts with no
        // leftover vertical speed.
        rigidbody.velocity = Vector3.zero;
        rigidbody.velocity = new Vector3(velocityX, 0f, 0f);

        actionState = ActionState.Jumped;
        canMove = true;

        // The second and later jumps raise JumpTwo and the first raises Jumped. Both lead to
        // JumpUp.
        if (curJumpCount > 1)
        {
            SoundManager.PlayJump2();

            GameEventManager.TriggerJumpTwo();

        }
        else
        {
            SoundManager.PlayJump();

            GameEventManager.TriggerJumped();
        }
    }

    private void Rebound()
    {
        float velocityX = baseVelocity;
        rigidbody.velocity = new Vector3(velocityX, reboundVy, 0);
    }

    private bool IsEnableJump()
    {
        // A jump is refused when the limit is reached, while the body is kinematic (idle or in a
        // tween) and while sprinting. With a limit of 2, jumps at counts 0 and 1 pass, and a third
        // waits for a landing.
        bool bRes = true;
        if (maxJumpCount <= curJumpCount || rigidbody.isKinematic || actionState == ActionState.Sprinted)
            bRes = false;
        return bRes;
    }

    private bool OnThePlatform(float distance = 10.0f)
    {
        // Casts downward from the centre of the runner's collider against groundLayer only.
        Vector3 direction = transform.TransformDirection(Vector3.down);
        if(Physics.Raycast(collider.bounds.center, direction, distance, groundLayer))
        {
            return true;
        }

        return false;
    }

    private string SideOfCube(Collision col)
    {
        // Needs at least one contact point. The normal is turned into the runner's local space and
        // each axis is rounded. The runner faces +x with a y rotation of 90, so a wall ahead
        // pushing along world -x reads as local back.
        ContactPoint contact = col.contacts[0];
        Vector3 rawSide = contact.normal;
        Vector3 convertedRawSide = transform.InverseTransformDirection(rawSide);
        // For example, a local normal of (0.3, 0.9, 0) rounds to (0, 1, 0), which is "up". A
        // diagonal such as (0.6, 0.6, 0) rounds to (1, 1, 0) and returns an empty string, which no
        // caller treats as a side.
        Vector3 roundedSide = RoundVector3(convertedRawSide);
        return ReturnSide(roundedSide);
    }

    private Vector3 RoundVector3(Vector3 convertThis)
    {
        float newX = Mathf.Round(convertThis.x);
        float newY = Mathf.Round(convertThis.y);
        float newZ = Mathf.Round(convertThis.z);
        return new Vector3(newX, newY, newZ);
    }
    
    private string ReturnSide(Vector3 side)
    {
        string sideString = string.Empty;
        if (side == Vector3.down)
            sideString = "down";
        else if (side == Vector3.up)
            sideString = "up";
        else if (side == Vector3.back)
            sideString = "back";
        else if (side == Vector3.forward)
            sideString = "front";
        else if (side == Vector3.left)
            sideString = "left";
        else if (side == Vector3.right)
            sideString = "right";

        return sideString;
    }

    private void ReadyToRun()
    {
        // Once the end point is reached, landings no longer restart the run.
        if (runner.IsStated(RunnerState.ReachEndPoint))
            return;

        curJumpCount = 0;
        actionState = ActionState.Run;
        canMove = true;
        // A y rotation of 90 makes the runner face along +x, the running direction.
        transform.eulerAngles = new Vector3(0, 90, 0);

        GameEventManager.TriggerRunned();
    }

    private void StopRunning()
    {
        canMove = false;
        actionState = ActionState.Stop;
        // Velocity is cleared only on a dynamic body. A kinematic body is left to its tween.
        if(rigidbody.isKinematic == false)
        {
            rigidbody.velocity = Vector3.zero;
        }
    }

    private void ResetCollision()
    {
        // The remembered wall is cleared only when its layer is currently ignored. Otherwise
        // frontCollider is kept for a later jump.
        if (frontCollider != null && frontCollider.collider != null && Physics.GetIgnoreLayerCollision(this.gameObject.layer, frontCollider.gameObject.layer) == true)
        {
            Physics.IgnoreLayerCollision(this.gameObject.layer, frontCollider.gameObject.layer, false);
            frontCollider = null;
        }
    }
    
    private void HandleSprint()
    {
        // Answers the Sprint event. Any rise is cancelled and gravity turned off, and the Sprinted
        // state blocks jumps until something changes it.
        canJumpUp = false;
        canChangeSpeed = false;
        useGravity = false;
        actionState = ActionState.Sprinted;

        StartCoroutine(Sprint());

        // The cheer text is shown unless the Runner reports IsInSiwangChongci.
        if (runner != null && runner.IsInSiwangChongci() == false)
        {
            GameObject uiroot = GameObject.Find("UI Root");
            GameObject wenziObj = NGUITools.AddChild(uiroot, (GameObject) Resources.Load("UI/wenzi/oye"));
            wenziObj.transform.localPosition = Vector3.zero;
            wenziObj.transform.localEulerAngles = new Vector3(0, 180, 10);
            wenziObj.transform.localScale = new Vector3(1000, 1000, 1000);
        }

        if (_gameGui != null)
        {
            _gameGui.ShowTouxiang();
        }
    }

    private void StopSprint()
    {
        // Answers StopSprint. Gravity comes back, the fall event fires and the screen is cleared
        // of enemies 0.4 seconds later.
        canChangeSpeed = true;

        GameEventManager.TriggerFalled();
        useGravity = true;

        StartCoroutine(ClearEnemyAfterSprint());
    }

    // 冲刺动画结束0.4f后自动消灭场景怪物
    IEnumerator ClearEnemyAfterSprint()
    {
        yield return new WaitForSeconds(0.4f);

        SoundManager.PlaySfxClearFullEnemy();
        GameEventManager.TriggerClearFullScreenEnemy();
    }
    
    IEnumerator Sprint(float riseSpeed = 1.2f)
    {
        GetComponent<AnimController>().Sprinted();

        // Magnet and hurtless last as long as the sprint.
        runner.SetupMagnet(runner.sprintDuration);
        runner.SetupHurtless(runner.sprintDuration);

        Vector3 velocity = rigidbody.velocity;
        velocity.y = 0;
        velocity.x = sprintVeocity;
        rigidbody.velocity = velocity;

        Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
        Vector3 heightest = Camera.main.ViewportToWorldPoint(new Vector3(pos.x, flyHeight, pos.z));
        float delta = 0;

        bSprintRising = true;

        // The lerp factor grows by 1.2 per second, so it reaches 1 after about 0.83 seconds. At
        // that point Lerp returns the target exactly and the loop ends. Meanwhile bSprintRising
        // keeps FixedUpdate from snapping y.
        while (Mathf.Approximately(transform.position.y, heightest.y) == false)
        {
            delta += Time.deltaTime;
            float newY = Mathf.Lerp(transform.position.y, heightest.y, delta * riseSpeed);
            transform.position = new Vector3(transform.position.x, newY, transform.position.z);
            yield return null;
        }

        bSprintRising = false;
    }

    void Hurt(Collision other)
    {
        // Under protection or hurtless, the hit counts as a kill and the other object is asked to
        // destroy itself. No health is lost.
        if (runner.IsStated(RunnerState.Protection))
        {
            GameData.MonsterNum += 1;
            other.gameObject.SendMessage("HandleDestroyBlock", SendMessageOptions.DontRequireReceiver);
        }
        else if (runner.IsStated(RunnerState.Hurtless))
        {
            GameData.MonsterNum += 1;
            other.gameObject.SendMessage("HandleDestroyBlock", SendMessageOptions.DontRequireReceiver);
        }
        else if (runner.IsStated(RunnerState.Flash))
        {
            other.collider.enabled = false;
            GameData.bHurtInAdventure = true;
        }
        else
        {
            // remove health after trap or monster 
            GetComponent<Runner>().lifeHP -= 20;
            float curHealth = GetComponent<Runner>().lifeHP;
            if(Mathf.Approximately(curHealth, 0.0f) || curHealth < 0.0f)
            {
                if (!bHandleFailLevel)
                    StartCoroutine(HandleFailLevel(true, true));
                if (GameState.isAdventureMode)
                {
                    TDGAUtils.GetInstance().OnMissionFailed("GK" + AdventureLevelData.iCurrentLevel, "Hurt");
                }
            }
            else if (curHealth > 0.0f)
            {
                GameEventManager.TriggerHurt();
                SoundManager.PlaySfxHurt();
                OnTriggerFlash();

                GetComponent<Runner>().gameGUI.EnableRedBlood(true);

                Timer timer = TimerManager.GetInstance().CreateTimer(0.3f, TimerType.Once, -1);
                timer.Tick += HideRedBlood;
                timer.Start();

                // One second after a survivable hit, the character may gain protection.
                Invoke("RandomProtection", 1);
            }

        }
    }

    void RandomProtection()
    {
        CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
        CharacterAttribute characterLevelAttribute = PlayerConfig.GetCharacterAttribute(character.id, character.curLevel);
        if (characterLevelAttribute.specialSkillType == CharacterSkillType.CA_SKILL_RANDOM_PROTECTION)
        {
            // The skill value is the chance: a value of 0.3 protects on about 30 percent of hits.
            float random = Random.Range(0.0f, 1.0f);
            
            Debug.Log("ca.randome protection"  + characterLevelAttribute.curSkillValue);
            if (random < characterLevelAttribute.curSkillValue)
            {
                GetComponent<Runner>().OnTriggerProtection();
            }
        }
    }

    private IEnumerator OnGameReborn()
    {
        // After 0.2 seconds the Runner's weak handling takes over from the failure sequence.
        yield return new WaitForSeconds(0.2f);
       
       GetComponent<Runner>().HandleWeak();
    }

    public void OnTriggerFlash()
    {
        runner.AppendState(RunnerState.Flash);
        // If an earlier flash timer is still running, it is stopped and every skin is reset.
        // Materials with emission get the resting grey of 100/255 (about 0.39), and the others are
        // made visible.
        if (this.flashTimer != -1)
        {
            Timer curTimer = TimerManager.GetInstance().GetTimer(this.flashTimer);
            if (curTimer != null && curTimer.IsStop() == false)
            {
                curTimer.Stop();

                if (skinnedMeshes == null)
                {
                    var tmpSkinMesh = GetComponentsInChildren<SkinnedMeshRenderer>();
                    skinnedMeshes = new SkinnedMeshRenderer[tmpSkinMesh.Length];
                    skinnedMeshes = tmpSkinMesh;
                }

                foreach (SkinnedMeshRenderer iter in skinnedMeshes)
                {
                    if (iter.renderer.material.HasProperty("_Emission"))
                    {
                        float restingGrey = 1.0f / 255 * 100;
                        Color rgb = Color.black;
                        rgb.r = restingGrey;
                        rgb.g = restingGrey;
                        rgb.b = restingGrey;
                        iter.renderer.material.SetColor("_Emission", rgb);
                    }
                    else
                    {
                        iter.renderer.enabled = true;
                    }
                }
            }
            this.flashTimer = -1;
        }
        
        // A new flash ticks every 0.15 seconds for 20 ticks, about 3 seconds, and removes the
        // Flash state when it completes.
        Timer timer = TimerManager.GetInstance().CreateTimer(0.15f, TimerType.Loop, 20);
        timer.Tick += FlashSkins;
        timer.OnComplete += StopFlashSkins;
        timer.Start();

        flashTimer = timer.timerId;
    }

    private int flashTimer = -1;

    void FlashSkins()
    {
        if(skinnedMeshes == null)
        {
            var tmpSkinMesh = GetComponentsInChildren<SkinnedMeshRenderer>();
            skinnedMeshes = new SkinnedMeshRenderer[tmpSkinMesh.Length];
            skinnedMeshes = tmpSkinMesh;
        }

        // Emission materials alternate between yellow and the resting grey. Yellow differs from
        // grey in all three channels, so grey turns to yellow and yellow turns back to grey.
        // Materials without emission blink by toggling their renderer.
        foreach(SkinnedMeshRenderer iter in skinnedMeshes)
        {
            if(iter.renderer.material.HasProperty("_Emission"))
            {
                var rgb = iter.renderer.material.GetColor("_Emission");
                if(rgb.r != Color.yellow.r && rgb.g != Color.yellow.g && rgb.b != Color.yellow.b)
                {
                    iter.renderer.material.SetColor("_Emission", Color.yellow);
                }
                else
                {
                    var restingGrey = 1.0f / 255 * 100;
                    Color color = Color.black;
                    color.r = restingGrey;
                    color.g = restingGrey;
                    color.b = restingGrey;
                    iter.renderer.material.SetColor("_Emission", color);
                }
            }
            else if (iter != null)
            {
                iter.renderer.enabled = !iter.renderer.enabled;
            }
        }
    }

    private void StopFlashSkins()
    {
        // Removes only the Flash state and leaves the skins as the last tick set them.
        runner.SubState(RunnerState.Flash);
    }

    private void HideRedBlood()
    {
        GetComponent<Runner>().gameGUI.EnableRedBlood(false);
    }

    private bool SpecialCase()
    {
        // A sprint is the only special case. It blocks attacks and hands velocity control to
        // FixedUpdate.
        return runner.IsStated(RunnerState.Sprint);
    }
    
    private void RegisterEventListener()
    {
        // Every subscription here is removed in OnDestroy, and any new one needs a matching
        // removal there. Jumped and JumpTwo both lead to JumpUp.
        GameEventManager.GameStart +=  GameStart;
        GameEventManager.GameOver += GameOver;

        GameEventManager.Sprint += HandleSprint;
        GameEventManager.StopSprint += StopSprint;

        GameEventManager.TransformIntoCrane += TransformIntoCrane;
        GameEventManager.TransformIntoBear += TransformIntoBear;
        GameEventManager.TransformIntoDeer += TransformIntoDeer;
        GameEventManager.TransformIntoTiger += TransformIntoTiger;
        GameEventManager.TransformIntoMonkey += TransformIntoMonkey;

        GameEventManager.StopTransformIntoCrane += StopTransformIntoCrane;
        GameEventManager.StopTransformIntoBear += StopTransformIntoBear;
        GameEventManager.StopTransformIntoTiger += StopTransformIntoTiger;
        GameEventManager.StopTransformIntoDeer += StopTransformIntoDeer;
        GameEventManager.StopTransformIntoMonkey += StopTransformIntoMonkey;

        GameEventManager.Jumped += JumpUp;
        GameEventManager.JumpTwo += JumpUp;
        GameEventManager.TryJump += TryJump;
        
        GameEventManager.Attack += Attack;

        GameEventManager.ShowTutorial += HandleShowTutorial;
        GameEventManager.EndTutorialLoop += HandleEndTutorialLoop;
    }

    void HandleEndTutorialLoop(int param)
    {
        // Taps come back when the tutorial loop ends and are blocked while a tutorial is shown.
        canTap = true;
    }
    
    void HandleShowTutorial(int param)
    {
        canTap = false;
    }

    void OnDestroy()
    {
        // Mirrors RegisterEventListener so the destroyed object gets no more events.
        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameOver -= GameOver;

        GameEventManager.Sprint -= HandleSprint;
        GameEventManager.StopSprint -= StopSprint;
        
        GameEventManager.TransformIntoCrane -= TransformIntoCrane;
        GameEventManager.TransformIntoBear -= TransformIntoBear;
        GameEventManager.TransformIntoDeer -= TransformIntoDeer;
        GameEventManager.TransformIntoTiger -= TransformIntoTiger;
        GameEventManager.TransformIntoMonkey -= TransformIntoMonkey;
        
        GameEventManager.StopTransformIntoCrane -= StopTransformIntoCrane;
        GameEventManager.StopTransformIntoBear -= StopTransformIntoBear;
        GameEventManager.StopTransformIntoTiger -= StopTransformIntoTiger;
        GameEventManager.StopTransformIntoDeer -= StopTransformIntoDeer;
        GameEventManager.StopTransformIntoMonkey -= StopTransformIntoMonkey;
        
        GameEventManager.Jumped -= JumpUp;
        GameEventManager.JumpTwo -= JumpUp;
        GameEventManager.TryJump -= TryJump;
        
        GameEventManager.Attack -= Attack;

        GameEventManager.ShowTutorial -= HandleShowTutorial;
        GameEventManager.EndTutorialLoop -= HandleEndTutorialLoop;
    }

    // 变身动物
    void TransformIntoCrane()
    {
        // Each beast form blocks speed changes, adds its Runner state and runs the shared
        // transform sequence with its prefab name. The tiger uses the name IronTiger.
        canChangeSpeed = false;
        runner.AppendState(RunnerState.Crane);
        StartCoroutine(CoroutineToBeast("Crane"));
    }

    void StopTransformIntoCrane()
    {
        // Ending a form only allows speed changes again.
        this.canChangeSpeed = true;
    }
    // 变身动物
    void TransformIntoBear()
    {
        canChangeSpeed = false;
        runner.AppendState(RunnerState.Bear);
        StartCoroutine(CoroutineToBeast("Bear"));
    }

    void StopTransformIntoBear()
    {
        this.canChangeSpeed = true;
    }
    // 变身动物
    void TransformIntoTiger()
    {
        this.canChangeSpeed = false;
        this.runner.AppendState(RunnerState.Tiger);
        StartCoroutine(CoroutineToBeast("IronTiger"));
    }
    
    void StopTransformIntoTiger()
    {
        this.canChangeSpeed = true;
    }

    void TransformIntoDeer()
    {
        this.canChangeSpeed = false;
        this.runner.AppendState(RunnerState.Deer);
        StartCoroutine(CoroutineToBeast("Deer"));
    }

    void StopTransformIntoDeer()
    {
        this.canChangeSpeed = true;
    }
    // 变身动物
    void TransformIntoMonkey()
    {
        this.canChangeSpeed = false;
        this.runner.AppendState(RunnerState.Monkey);
        StartCoroutine(CoroutineToBeast("Monkey"));
    }
    
    void StopTransformIntoMonkey()
    {
        this.canChangeSpeed = true;
    }

    IEnumerator CoroutineToBeast(string beastName)
    {
        SoundManager.PlayShapeShifting();

        canTap = false;
        // These locals hide the guide fields of the same name, so a guide's saved time values are
        // not touched.
        float fov = Camera.main.fieldOfView;
        Vector3 oldPosition = Camera.main.transform.position;
        float oldTimeScale = Time.timeScale;
        float oldFixedDeltaTime = Time.fixedDeltaTime;
        Quaternion oldRotation = Camera.main.transform.rotation;
        float zoomInDuration = 0.25f;

        // The camera zooms in over 0.25 seconds, then the sequence waits a further 0.1 seconds
        // before hiding the UI.
        Camera.main.GetComponent<CameraTrick>().ZoomInToTarget(this.transform, zoomInDuration, 15);
        yield return new WaitForSeconds(zoomInDuration + 0.1f);

        uiRoot.SetActive(false);

        Object lightPrefab = Resources.Load("Beasts/effect_light");
        GameObject effectLight = (GameObject)Object.Instantiate(lightPrefab);
        effectLight.transform.parent = transform;
        effectLight.transform.position = collider.bounds.center;
        effectLight.transform.eulerAngles = new Vector3(0, 0, 0);
        lightPrefab = null;

        yield return new WaitForSeconds(0.2f);
        
        // Time slows to 0.1. The wait uses scaled time, so 0.1 game seconds take about one real
        // second.
        Time.timeScale = 0.1f;
        Time.fixedDeltaTime *= Time.timeScale;
        yield return new WaitForSeconds(Time.timeScale);
        
        SoundManager.PauseMusic();
        SoundManager.PlaySfxShapeShift();
        
        AnimationState idleD = animation["idle D"];
        idleD.wrapMode = WrapMode.Once;
        animation.Play(idleD.name);
        rigidbody.isKinematic = true;

        // Crane, Monkey and Deer have their own effect. Bear and every other name, including
        // IronTiger, use BS_fourway.
        string bsEffectName = "BS_fourway";
        if (beastName == "Crane")
        {
            bsEffectName = "BS";
        }
        else if (beastName == "Monkey")
        {
            bsEffectName = "biansheng";
        }
        else if (beastName == "Deer")
        {
            bsEffectName = "BS_appera_wind";
        }
        else if (beastName == "Bear")
        {
            bsEffectName = "BS_fourway";
        }
        Object prefab_bs = Resources.Load("Beasts/" + bsEffectName);
        GameObject goBianShen = (GameObject)Object.Instantiate(prefab_bs);
        Vector3 bs_angles = goBianShen.transform.localEulerAngles;
        goBianShen.transform.parent = transform;
        goBianShen.transform.localPosition = Vector3.zero;
        goBianShen.transform.localEulerAngles = bs_angles;
        prefab_bs = null;

        // Normal time returns before the 2 second wait, so that wait lasts 2 seconds at the
        // restored scale.
        Time.timeScale = oldTimeScale;
        Time.fixedDeltaTime = oldFixedDeltaTime;
        yield return new WaitForSeconds(2.0f);
        SoundManager.ResumeMusic();
        
        uiRoot.SetActive(true);

        Destroy(goBianShen);

        ReadyToRun();
        
        // The beast spawns where the runner stands, facing forward, and is handed the runner's
        // transform.
        Object prefab = Resources.Load("Beasts/" + beastName);
        GameObject beast = (GameObject)Object.Instantiate(prefab);
        beast.transform.position = transform.position;
        beast.transform.localEulerAngles = new Vector3(0, 90, 0);
        beast.SendMessage("SetRunner", transform);
        prefab = null;

        // The runner is moved 10000 units up, out of the play area, while the beast takes its
        // place.
        transform.position += new Vector3(0, 10000f, 0);

        // The camera, field of view and time settings are restored from the values saved at the
        // start.
        Camera.main.transform.position = oldPosition;
        Camera.main.fieldOfView = fov;
        Time.timeScale = oldTimeScale;
        Time.fixedDeltaTime = oldFixedDeltaTime;
        Camera.main.transform.rotation = oldRotation;

        canTap = true;
    }

    public void StartFlappyBird()
    {
        // Flappy-bird mode switches off AnimController after setting the fly pose. It starts the
        // run like StartRun but does not count life or stop the idle.
        this.bFlappyBird = true;

        GetComponent<AnimController>().NormalFly();
        this.GetComponent<AnimController>().enabled = false;

        rigidbody.isKinematic = false;
        isGameOver = false;

        Init();
        cameraTrack.GameStart();

        playIdle = false;
    }

    public void StopFlappyBird()
    {
        // Only clears the mode flag. The body and AnimController are left as they are.
        this.bFlappyBird = false;
    }

    private void StopFlyMode()
    {
        this.bFlyMode = false;

        // The Y freeze is toggled off only when it is set, because XOR would set it if it were
        // clear.
        int freezePositionY = (int)RigidbodyConstraints.FreezePositionY;
        int constraints = (int)rigidbody.constraints;

        if ((constraints & freezePositionY) > 0)
        {
            rigidbody.constraints ^= RigidbodyConstraints.FreezePositionY;
        }

        GameEventManager.TriggerStopFlyMode();
    }

    public void TryJump()
    {
        // A jump needs a started run and a camera that allows movement.
        if (this.isGameOver == false && cameraTrack.CanMove)
        {
            Jump();
        }
    }

    public void Attack(AttackState state)
    {
        if (this.isGameOver)
        {
            return;
        }

        // A long-range attack always restarts with a 0.2 second hover. A short-range attack needs
        // a state that is neither ShortAttack nor Falled, so a second one waits until Jump or
        // ReadyToRun replaces ShortAttack.
        if (state == AttackState.LongRange)
        {
            this.actionState = ActionState.LongAttack;

            StartCoroutine(AttackCoroutine());
        }
        else if (state == AttackState.ShortRange && this.actionState != ActionState.ShortAttack &&
                 this.actionState != ActionState.Falled)
        {
            this.actionState = ActionState.ShortAttack;

            StartCoroutine(AttackCoroutine(0.6f));
        }
    }
    
    IEnumerator AttackCoroutine(float stayInAirTime = 0.2f)
    {
        // During the hover, gravity is off, vertical speed is zeroed and y is frozen. Afterwards
        // the freeze is lifted only if it is still set, and gravity is turned on.
        useGravity = false;

        if (!rigidbody.isKinematic)
        {
            Vector3 velocity = rigidbody.velocity;
            velocity.y = 0;
            rigidbody.velocity = velocity;
        }
        rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;

        yield return new WaitForSeconds(stayInAirTime);

        int freezePositionY = (int)RigidbodyConstraints.FreezePositionY;
        int constraints = (int)rigidbody.constraints;

        if ((constraints & freezePositionY) > 0)
        {
            rigidbody.constraints ^= RigidbodyConstraints.FreezePositionY;
        }


        useGravity = true;
    }

    void OnAttackTimerComplete()
    {
        canTriggerAttack = true;
    }

    public void UseGravity(bool enableGravity)
    {
        useGravity = enableGravity;
    }

    public void GotoMainScene()
    {
        // Reports the level as completed, then loads the Loading scene with MainScene as the scene
        // to preload.
        TDGAUtils.GetInstance().OnMissionCompleted("GK" + AdventureLevelData.iCurrentLevel);
        Application.LoadLevel("Loading"); 
        // 返回冒险首页
        GameState.preloadLevelName = "MainScene";
    }

    // 冒险完成 结束界面
    IEnumerator FinishLevel()
    {
        // Like the tutorial end, the runner stands idle at the end point with taps and life
        // counting off and confetti shown. After 3 seconds the result scene loads with the level
        // marked done.
        runner.AppendState(RunnerState.ReachEndPoint);

        rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
        GameEventManager.TriggerIdled();

        playIdle = true;
        canTap = false;

        bStartCountLife = false;

        //添加礼花动画
        GameObject uiroot = GameObject.Find("UI Root");
        if (uiroot != null)
        {
            Object prefab = Resources.Load("UI/caidai");
            GameObject effect = (GameObject) Object.Instantiate(prefab);
            effect.transform.parent = uiroot.transform;
            effect.transform.localPosition = new Vector3(0, -50, 0);
            effect.transform.localScale = new Vector3(600, 600, 1);
            prefab = null;
        }

        SoundManager.PlayAdventureVicSound();
        SoundManager.PlaySfxFireworks();
        
        yield return new WaitForSeconds(3.0f);

        TDGAUtils.GetInstance().OnMissionCompleted("GK" + AdventureLevelData.iCurrentLevel);

        Application.LoadLevel("AdvenResultScene");

        GameState.isAdventrueLevelDone = true;
    }
    
    public void GameOverSprintEnd()
    {
        // Setting and then XOR-ing the Y freeze always leaves y unfrozen, whatever it was before.
        // X is frozen on the Runner's body.
        runner.rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
        this.rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
        this.rigidbody.constraints ^= RigidbodyConstraints.FreezePositionY;
        this.useGravity = true;
    }
    
    private void InitRunningDlg()
    {
        // Each call adds a timer that plays the running dialog every 10 seconds with no end count.
        Timer timer = TimerManager.GetInstance().CreateTimer(10.0f, TimerType.Loop, -1);
        timer.Tick += PlaySfxRunningDlg;
        timer.Start();
    }
    
    private void PlaySfxRunningDlg()
    {
        SoundManager.PlaySfxRunningDialog();
    }
}
