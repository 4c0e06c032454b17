/*
 * Drives the player's character through one run. Start loads the character's HP, pet and magnet
 * box, and listens to game events. Update turns falling below gameOverY into death or a reborn.
 * OnTriggerEnter turns item pickups into timed power-ups, shape-shift events or candy counts.
 * Every condition is a bit in one state mask. Each timed power-up stores its timer id, uses -1 for
 * "no timer", and clears its bits in its Stop method when the timer ticks. A death goes through
 * HandleWeak, which picks between a free reborn, a death sprint or the global reborn event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

/*! \brief
 *  Player's character script.
 *  
 *  This script defines the main logic of the player's character, including collect, attack, jump, etc.
 */
public class Runner : MonoBehaviour {
    /// <summary>
    /// Static, so it is shared by every Runner. OnTriggerEnter and TriggerBianshen compare it
    /// against fixed character names to decide whether a pill shape-shifts or only counts as candy.
    /// </summary>
    public static string id = null;
    public float gameOverY;    //!< Specify the Y bound for game over/start reborn

    private Vector3 startPosition;
    /// <summary>
    /// Bitmask of RunnerState values: bit n is set when state n is active, so several states can be
    /// active at once.
    /// </summary>
    private int _state;
    private GameObject magnetBox;
    /// <summary>
    /// Each timer id holds -1 while that power-up has no live timer. GameStart sets the magnet,
    /// protection and sprint ids to -1, and each Stop method sets its own id back to -1.
    /// </summary>
    private int protectionTimerId;
    private int magnetTimerId;
    private int sprintTimerId;
    private int hurtlessTimerId;
    public float magnetDuration = 5.0f;
    public float protectionDuration = 5.0f;
    public float hurtlessDuration = 5.0f;
    public float sprintDuration = 5.0f;
    /// <summary>
    /// Pickups handed over by AddMagnetLolipop, pulled toward the runner on each FixedUpdate while
    /// Magnet is set. StopMagnet empties it.
    /// </summary>
    private List<Transform> starList = new List<Transform>();
    private bool bFlyMode = false;
    /// <summary>
    /// Static; holds the runner's x from the previous Update, so that each frame adds only the new
    /// distance to GameData.distancePerGame.
    /// </summary>
    public static float distanceTraveled = 0;
    
    [SerializeField] private int _life;
    [SerializeField] private float _strength = 0.0f;
    [SerializeField] private float _recoverySpeed = 0.0f;
    public int skill_type;
    
    private int freeRebornCount = 0;    //!< free sold out reborn count

    /// <summary>
    /// Current health. Start sets it from the character, pet and item; a fall sets it to 0;
    /// FreeReborn refills it.
    /// </summary>
    private float _lifeHP;

    private GameGUI _gameGUI;

    private int oneTimeProps;

      public GameGUI gameGUI
    {
        get{return _gameGUI;}
    }

    /*! \brief
     *  Recovery speed. Between 0~100.0f
     */
    public float recoverySpeed {
        get {
            return _recoverySpeed;
        }
        set {
            _recoverySpeed = value;
        }
    }
    
    // we cache the number of lives the player has and mirror it into GameData.HP
    public int life {
        get {
            return _life;
        }
        set {
            _life = value;
            GameData.HP = _life;
        }
    }

    /*! \brief
     *  character's strength. Strength between 0~100.0f
     */
    public float strength {
        get {
            return _strength;
        }
        set {
            _strength = value;
        }
    }


    public float lifeHP {
        get {
            return _lifeHP;
        }
        set {
            _lifeHP = value;
        }
    }


    /*! \brief
     *  Get the state of runner.
     *  \see RunnerState.cs
     *  \return the runner's state in int.
     */
    public int GetState() {
        return _state;
    }

    /*! \brief
     *  Set the state of runner.
     *  \param[in] value - the runner's state. \see RunnerState.cs
     */
    public void SetState(RunnerState value) {
        // Replaces every bit, so afterwards exactly one state is active. For example, a value of 3
        // gives _state = 1 << 3 = 8.
        int bitwise = (int)value;
        _state = 1 << bitwise;
    }

    /*! \brief
     *  Add the state of runner.
     *  \param[in] value - the runner's state. \see RunnerState.cs
     */
    public void AppendState(RunnerState value) {

        // XOR toggles the bit, so it is only applied while the bit is clear. That makes the call
        // act as a set and leaves a repeated append with no effect.
        if(!IsStated(value)) {
            int bitwise = (int)value;
            _state = _state ^ (1 << bitwise);
        }
    }

        /*! \brief
         *  Subtrack the state of runner.
         *  \param[in] value - the runner's state. \see RunnerState.cs
         */
   public void SubState(RunnerState value) {
        // The same XOR, guarded the other way, only clears a bit that is set. Removing a state
        // that is not active changes nothing.
        if (IsStated(value)) {
            int bitwise  = (int)value;
            _state = _state ^ (1 << bitwise);
        }
    }

    /*! \brief
     *  Check the runner is stated or not.
     *  \param[in] value - the runner's state. \see RunnerState.cs
     *  \return bool - TRUE: stated. FALSE: not stated.
     */
    public bool IsStated(RunnerState value) {
        int bitwise = (int)value;
        // Example: with _state = 10 (binary 1010), state 1 gives 10 & 2 = 2, so it is set; state 2
        // gives 10 & 4 = 0, so it is not.
        return (_state & (1 << bitwise)) > 0;
    }


    //! \brief Start the game scene.
    void Start() {
        // Listeners are attached first, so that the GameStart and MoveRunnerAndMonster events
        // later make the runner visible and give it physics.
        RegisterEventListener();

        startPosition = transform.position;
        
        // Hidden and kinematic until GameStart or HandleMoveRunnerAndMonster turns rendering and
        // physics back on.
        renderer.enabled = false;
        SetState(RunnerState.Normal);
        
        rigidbody.isKinematic = true;
        
        GameEventManager.TriggerRunned();

	    // The magnet box must exist before SetupMagnet and StopMagnet use it.
	    LoadPrefabs();
        
        _gameGUI = GameObject.Find("GameGUI").GetComponent<GameGUI>();

       //set hp
        int[] HP_ary = GameData.getCurrentHPArray();
        PetAttribute pet = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
        CharacterAttribute cur_character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
        PowerupItemAttribute item =  PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
        // With the extra-blood item in use, HP gains the item's flat bonus and the item is used up
        // and saved. Example: curHP 100, pet buff 0.2, bonus 50 gives 100 × 1.2 + 50 = 170;
        // without the item it is 120.
        if(item != null && item.bUse)
        {
            lifeHP = cur_character.curHP * (1.0f + pet.curEnergyBuf) + item.bufValue;
            item.count -= 1;
            item.bUse = false;
            PlayerConfig.SavePowerupsConfig();
        }
        else
        {
            lifeHP = cur_character.curHP * (1.0f + pet.curEnergyBuf);
        }
        // FreeReborn later refills HP as a fraction of this maximum.
        GameData.MaxLifeHP = lifeHP;
        GameData.HP = life;
        GameData.GoldSum = 0;
        GameData.LolipopPerGame = 0;
        GameData.MonsterNum = 0;
        GameData.GemPerGame = 0;

        // Allows one free reborn per run; HandleWeak lowers it.
        freeRebornCount = 1;
        
        LoadPet();

        // GameStart later resets this total to 0 and sets distanceTraveled to the current x.
        GameData.distancePerGame = this.transform.position.x;
    }
    
    //! \brief Release the runner's rigidbody once runner and monster are moved.
    private void HandleMoveRunnerAndMonster() {
        PlatformGenerator pf = GameObject.Find("/PlatformManager").GetComponent(typeof(PlatformGenerator)) as PlatformGenerator;
        // Only switches physics back on; the PlatformGenerator lookup result is not used further.
        rigidbody.isKinematic = false;
    }
    
    //! \brief Check the game status during runtime.
    void Update() {
        //Game distance (GEMS gathering, # of monsters killed, distance travelled during one course)
        GameData.distancePerGame += transform.position.x - distanceTraveled;
        // Adds this frame's x movement. Example: last x 10.0 and current x 10.4 adds 0.4.
        distanceTraveled = transform.position.x;
            
	    //if we're playing the game and we hit the death trigger set the player to dead!
	    if(this.transform.position.y < gameOverY
           && !IsStated(RunnerState.Dead)
           && !IsStated(RunnerState.ReachEndPoint)
           && GameState.iCurrentState != GameState.GAMESTATE_PAUSED)
        {				
		    //kill the player
            SoundManager.PlaySfxDie();
            // Dead blocks this branch on later frames, so one fall is handled only once, and
            // paused or finished runs are skipped.
            lifeHP = 0;
            AppendState(RunnerState.Dead);
            this.GetComponent<ActionCtrl>().EnableHandleFailLevel(true);

            // Adventure mode logs the failure, shows the result scene after a delay and returns
            // before HandleWeak, so there is no reborn.
            if (GameState.isAdventureMode)
            {
                TDGAUtils.GetInstance().OnMissionFailed("GK" + AdventureLevelData.iCurrentLevel.ToString(), "Ditch");
                StartCoroutine(GotoFailScene());
                return;
            }

            // Endless mode instead goes to one of the reborn paths.
            HandleWeak();
        }
    }

    IEnumerator GotoFailScene() {
        // Waits so the death sound and fail handling can play out before the scene changes.
        yield return new WaitForSeconds(1.5f);
        GameState.isAdventrueLevelDone = false;
        Application.LoadLevel("AdvenResultScene");
    }
    
    //! \brief Update character logic. (Per second)
    void FixedUpdate() {
        // plus force per second.
        if(!bFlyMode && _strength < 100) {
            // Refills strength toward 100 on each physics step unless fly mode is on. Example: a
            // step of 0.02 s with recoverySpeed 2 adds 0.02 × 2 × 25 = 1.
            _strength += Time.fixedDeltaTime * _recoverySpeed * 25; 
            if(_strength > 100) {
                //keep clipping within the range
                _strength = 100;
            }
        }
        
        //handle magnet				
        if(IsStated(RunnerState.Magnet)) {
            // Pulls collected items in on every physics step while the Magnet bit is set.
            MoveTo();
        }
    }

    //! \brief Magnet logic
    public void AddMagnetPower() {
        // Same effect as picking up a magnet item, but with no achievement or daily-task counting.
        SetupMagnet(magnetDuration);
        GameEventManager.TriggerMagnet();
    }

    /*! 
     * \brief Item logic
     * 
     * Define what will happen when the character collide with items. 
     * \param[in] other - The character who collide with item.
     * 
     * \see ColliderBox/*.cs
     */
    void OnTriggerEnter(Collider other) {
        // Each branch destroys the pickup and then applies its effect. Only the first matching tag
        // is handled.
        if(other.tag == TagManager.Magnet) { 
            Destroy(other.gameObject);
            SetupMagnet(magnetDuration);
            GameEventManager.TriggerMagnet();
            
            //achievement recored
            AchievementsAttribute magnetAch = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_MAGNETIC);
            magnetAch.currentCount++;
            magnetAch.SaveAttribute();
            DailyTaskAttribute dtMagnet = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_MAGNET);
            if (dtMagnet != null) {
                dtMagnet.currentCount++;
                dtMagnet.SaveAttribute();
            }
	    
	    } else if(other.tag == TagManager.Protection) {  
            Destroy(other.gameObject);
            OnTriggerProtection();
            
            //achievement recored
            AchievementsAttribute shieldAch = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_SHIELD);
            shieldAch.currentCount++;
            shieldAch.SaveAttribute();
            DailyTaskAttribute dtShield = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_SHIELD);
            if (dtShield != null) {
                dtShield.currentCount++;
                dtShield.SaveAttribute();
            }
	    
	    } else if(other.tag == TagManager.Sprint) {
            Destroy(other.gameObject);
            SetupSprint(sprintDuration);
	    
	    } else if(other.tag == TagManager.Hurtless) {  
            Destroy(other.gameObject);
            SetupHurtless(hurtlessDuration);
            GameEventManager.TriggerHurtless();
	    } else if (other.tag == TagManager.CranePill) {
            Destroy(other.gameObject);
            // Only the listed character ids shape-shift. Any other character counts the pill as
            // one lollipop and one gem. TryToStopStates runs before the shift event.
            if (id == "Feifei" || id == "Panda_iron" || id == "Panda_maonv") {
                TryToStopStates();
                GameEventManager.TriggerShapeShifting("crane"); 
            } else {
                GameData.LolipopPerGame ++;
                GameData.GemPerGame ++;
            }
	    } else if (other.tag == TagManager.DeerPill) {
            Destroy(other.gameObject);
            if (id == "Slowpoke" || id == "Panda_super") { 
                TryToStopStates();
                GameEventManager.TriggerShapeShifting("deer");
            } else {
                GameData.LolipopPerGame ++;
                GameData.GemPerGame ++;
            }
	    } else if (other.tag == TagManager.BearPill) {
            Destroy(other.gameObject);
            if (id == "StrongPig" || id == "Panda_bfx" || id == "Panda_zzx" || id == "Panda_ldx" ) {
                TryToStopStates();
                GameEventManager.TriggerShapeShifting("bear");
            } else {
                GameData.LolipopPerGame ++;
                GameData.GemPerGame ++;
            }
	    } else if (other.tag == TagManager.TigerPill) {
            Destroy(other.gameObject);
            if (id == "GGBond" || id == "Panda") {
                TryToStopStates();
                GameEventManager.TriggerShapeShifting("tiger");
            } else {
                GameData.LolipopPerGame ++;
                GameData.GemPerGame ++;
            }
	    } else if (other.tag == TagManager.MonkeyPill) {
            Destroy(other.gameObject);
            if (id == "Bobe" || id == "Panda_usa") {
                TryToStopStates();
                GameEventManager.TriggerShapeShifting("monkey");
            } else {
                GameData.LolipopPerGame ++;
                GameData.GemPerGame ++;
            }
	    } else if (other.tag == TagManager.CandyYellow 
	            || other.tag == TagManager.CandyOrange 
	            || other.tag == TagManager.CandyRed    
	            || other.tag == TagManager.CandyBlue   
	            || other.tag == TagManager.CandyGreen  
	            || other.tag == TagManager.CandyPink   
	            || other.tag == TagManager.CandyPurple
	            ) {
                // The sound is chosen by a substring of the object name. A diamond and any other
                // name play the same coin sound.
                if (other.gameObject.name.Contains("gem"))
                {
                    SoundManager.PlayGemSound();
                }
                else if (other.gameObject.name.Contains("star"))
                {
                    SoundManager.PlayGem1Sound();
                }
                else if (other.gameObject.name.Contains("diamond"))
                {
                    SoundManager.PlayOnestudioCoin1();
                }
                else
                {
                    SoundManager.PlayOnestudioCoin1();
                }

                // Candy is deactivated rather than destroyed, and a particle effect is spawned
                // from the pool at the runner.
                other.gameObject.SetActive(false);
   
                Transform xingxing = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("xingxing");

                xingxing.position = transform.position;
                xingxing.localEulerAngles = new Vector3(0f, 180f, 0f);

                PetAttribute pet = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
                // The pet's extra gems are truncated. Example: curExtraGem 1.7 gives 1 + 1 = 2
                // lollipops, while GemPerGame still rises by exactly 1.
                int iGemCount = 1 + (int)pet.curExtraGem;
                GameData.LolipopPerGame += iGemCount;
                GameData.GemPerGame ++;

                // Fires on every 100th gem (100, 200, …), and only while GoldSum is above 0. Start
                // set GoldSum to 0.
                if(GameData.GemPerGame % 100 == 0 && GameData.GoldSum > 0)
                {
                    //Spawn shuaidaile
                    GameObject uiroot = GameObject.Find("UI Root");
                    GameObject praiseEffect = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("shuaidaile").gameObject;
                    praiseEffect.transform.parent = uiroot.transform;
                    praiseEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                    praiseEffect.transform.localEulerAngles = new Vector3(0f, 180f, -10f);
                    praiseEffect.transform.localScale = new Vector3(1000f, 1000f, 1000f);
                    praiseEffect.layer = uiroot.layer;

                    if(_gameGUI != null)
                    {
                        _gameGUI.ShowTouxiang();
                    }
                }
		}
    }

    /// <summary>
    /// Shape-shifts only the five base character ids; any other id does nothing. The form for each
    /// id matches the pill branches in OnTriggerEnter.
    /// </summary>
    public void TriggerBianshen()
    {
        if(id == "Feifei") 
        {
            TryToStopStates();
            GameEventManager.TriggerShapeShifting("crane");
        }
        else if(id == "Slowpoke") 
        {
            TryToStopStates();
            GameEventManager.TriggerShapeShifting("deer");
        }
        else if(id == "StrongPig") 
        {
            TryToStopStates();
            GameEventManager.TriggerShapeShifting("bear");
        }
        else if(id == "GGBond") 
        {
            TryToStopStates();
            GameEventManager.TriggerShapeShifting("tiger");
        }
        else if(id == "Bobe") 
        {
            TryToStopStates();
            GameEventManager.TriggerShapeShifting("monkey");
        }
        
    }

    //! \brief Magnet working logic
    public void AddMagnetLolipop(Transform lolipop) {
        // Items are only added here; StopMagnet clears the whole list.
        starList.Add(lolipop);
    }
    
    //!\brief Magnet help character move to the collected items
    private void MoveTo() {
        foreach(Transform star in starList) {
            if(star == null) continue;
            // Compares the item's x plus half its collider width with the runner's x minus half
            // its width. When the item lies behind that point, it gets the runner's velocity plus
            // 1 on x so it does not fall further behind.
            float starX = star.position.x + star.collider.bounds.size.x * .5f;
            float runX = transform.position.x - transform.collider.bounds.size.x * .5f;
            if(starX < runX && star.rigidbody != null) {
                star.rigidbody.velocity = transform.rigidbody.velocity + new Vector3(1, 0, 0);
            }
            // Moves each item at most 0.16 units toward the runner's collider center per physics
            // step.
            star.position = Vector3.MoveTowards(star.position, collider.bounds.center, 0.16f);
        }
    }
    
    private void FlyingStarsComplete(TweenEvent e) {
	    if (e.parms != null) {
        }
    }
    
    //! \brief Initialize character status when game start.
    private void GameStart() {     
        // Makes the runner visible and physical, and clears the magnet, protection and sprint
        // timer ids to -1.
        renderer.enabled = true;	
        rigidbody.isKinematic = false;
        
        magnetTimerId = -1;
        protectionTimerId = -1;
        sprintTimerId = -1;
        
        distanceTraveled = 0;
        oneTimeProps = 0;
            
        // Setting this to the current x makes the first Update add 0 distance, not the whole start
        // offset.
        distanceTraveled = transform.position.x;	

		GameData.distancePerGame = 0.0f;
        enabled = true;
    }
    
    //! \brief GameOver logic
    private void GameOver() {
        renderer.enabled = false;	
        SoundManager.PlaySfxHurt();
        // SetState clears every other bit, so all active power-ups are dropped together with Dead
        // being set.
        SetState(RunnerState.Dead);
        GameEventManager.UnregisterAll();
    }
    
    /*!\brief
     * Setup magnet's duration & status.
     * \param[in] duration - How long will the magnet effective.
     */
    public void SetupMagnet(float duration) {
        //apply the magnet functionality
        AppendState(RunnerState.Magnet);	     
        
        //reset the magnet timer
        if(magnetBox != null) {
            magnetBox.SetActive(true);
            magnetBox.GetComponent<MagnetBox>().SetTarget(transform);
        }

        // A second magnet while one is running restarts the existing timer. The duration passed in
        // is only used when a new timer is created.
        if(magnetTimerId != -1) {
            Timer timer = TimerManager.GetInstance().GetTimer(magnetTimerId);
            if(timer != null) {
                timer.Start();
            }
        } else {
            Timer timer = TimerManager.GetInstance().CreateTimer(duration);
            timer.Tick += StopMagnet;
            timer.Start();
            magnetTimerId = timer.timerId;
        }
    }
   
    /*!\brief
     * Setup sprint's duration & status.
     * \param[in] duration - How long will the sprint effective.
     */
    public void SetupSprint(float duration) {
        // Sprint also sets Protection, and StopSprint clears both bits.
        AppendState(RunnerState.Sprint);
        AppendState(RunnerState.Protection);

        // While a sprint is active, another one only restarts its timer. The sprint and speed-up
        // events are raised only for a new sprint.
        if(sprintTimerId != -1) {
            Timer timer = TimerManager.GetInstance().GetTimer(sprintTimerId);
            if(timer != null) {
                timer.Start();
            }
        } else {
            float previous = GetComponent<ActionCtrl>().baseVelocity;

            Timer timer = TimerManager.GetInstance().CreateTimer(duration);
            timer.Tick += StopSprint;
            timer.Start();
            sprintTimerId = timer.timerId;
            GameEventManager.TriggerSprint();

            float before = GetComponent<ActionCtrl>().baseVelocity;

            // The argument 8 is passed on as is; StopSprint and PowerDown pass 12 to the slow-down
            // event.
            GameEventManager.TriggerSpeedUp(8);
        }
    }
    
    /*!\brief
     * Setup hurtless's duration & status.
     * \param[in] duration - How long will the hurtless effective.
     */
    public void SetupHurtless(float duration) {
        //reset the hurtless timer
        AppendState(RunnerState.Hurtless);
        
        // A new pickup stops the earlier pickup's timer, so Hurtless lasts the new pickup's time.
        Timer last = TimerManager.GetInstance().GetTimer(hurtlessTimerId);
        if(last != null) {
            last.Stop();
        }
        Timer timer = TimerManager.GetInstance().CreateTimer(duration);
        timer.Tick += StopHurtless;
        timer.Start();
        // Stored so that the next pickup can find and stop this timer.
        hurtlessTimerId = timer.timerId;
    }
    
    private void StopMagnet() {
        Timer timer = TimerManager.GetInstance().GetTimer(magnetTimerId);
        if(timer != null) {
            timer.Stop();
        }
        // Back to -1 so that the next SetupMagnet creates a fresh timer.
        magnetTimerId = -1;
        SubState(RunnerState.Magnet);
        // Hides the magnet box that SetupMagnet activated.
        magnetBox.SetActive(false);
        
        if (starList != null) {
            starList.Clear();
        }
        
        GameEventManager.TriggerStopMagnet();
    }
    
    public void StopProtection() {
        Timer timer = TimerManager.GetInstance().GetTimer(protectionTimerId);
        if(timer != null) {
            timer.Stop();
        }

        // Makes the next OnTriggerProtection start a new timer and speed boost.
        protectionTimerId = -1;   
        SubState(RunnerState.Protection);
        GameEventManager.TriggerStopProtection();
        // Takes back the 0.8 that OnTriggerProtection added through PowerUp.
        PowerDown(0.8f);
        // GameStopIdle can set this to a skill value, so it is reset to the 5-second default
        // afterwards.
        protectionDuration = 5f;
    }

    private void StopSprint() {
        Timer timer = TimerManager.GetInstance().GetTimer(sprintTimerId);
        if(timer != null) {
            timer.Stop();
        }
        float previous = GetComponent<ActionCtrl>().baseVelocity;
        sprintTimerId = -1;   
        // Clears the Protection bit that SetupSprint set along with Sprint.
        SubState(RunnerState.Sprint);
        SubState(RunnerState.Protection);
        GameEventManager.TriggerStopSprint();
        float before = GetComponent<ActionCtrl>().baseVelocity;
        GameEventManager.TriggerSlowDown(12);
    }
    
    private void StopHurtless() {
        SubState(RunnerState.Hurtless);
        GameEventManager.TriggerStopHurtless();
    }
    
    /*! \brief
     *  Try to stop current states.
     *
     *  If Sprint on, stop it. 
     *  If Protection on, stop it.
     *  If Magnet on , stop it.
     */
    private void TryToStopStates() {
        // The else-if chain stops only the first active state, checked in the order Sprint,
        // Protection, Magnet. For example, with Sprint and Magnet both on, only Sprint ends.
        if(IsStated(RunnerState.Sprint)) {
            StopSprint();
        } else if(IsStated(RunnerState.Protection)) { 
            StopProtection();
        } else if(IsStated(RunnerState.Magnet)) {
            StopMagnet();
        }
    }
    
    private void LoadPrefabs() {
        if(magnetBox == null) {
            UnityEngine.Object prefab = Resources.Load("ColliderBox/MagnetBox", typeof(GameObject));
            magnetBox = GameObject.Instantiate(prefab) as GameObject;
            magnetBox.SetActive(false);
            prefab = null;
        }
    }
        
    private void RegisterEventListener() {
        // Every handler added here is removed in UnregisterEventListener, which OnDestroy calls.
        GameEventManager.GameStart += GameStart;
        GameEventManager.GameOver += GameOver;
        GameEventManager.FlyMode += FlyMode;
        GameEventManager.StopFlyMode += StopFlyMode;
        GameEventManager.GameStopIdle += GameStopIdle;
        GameEventManager.MoveRunnerAndMonster += HandleMoveRunnerAndMonster;
        GameEventManager.ForceShapeShift += HandleForceShapeShift;
    }

    void HandleForceShapeShift() {
        TryToStopStates();
        // Maps the character index to a form: 0 tiger, 1 crane, 2 monkey, 3 deer, 4 bear. Any
        // other index only stops states.
        if (GameState.iCurrentCharacter == 0) {
            GameEventManager.TriggerShapeShifting("tiger");
        } else if (GameState.iCurrentCharacter == 1) {
            GameEventManager.TriggerShapeShifting("crane");
        } else if (GameState.iCurrentCharacter == 2) {
            GameEventManager.TriggerShapeShifting("monkey");
        } else if (GameState.iCurrentCharacter == 3) {
            GameEventManager.TriggerShapeShifting("deer");
        } else if (GameState.iCurrentCharacter == 4) {
            GameEventManager.TriggerShapeShifting("bear");
        } 
    }
    
    private void UnregisterEventListener() {
        // Must list the same handlers as RegisterEventListener.
        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameOver -= GameOver;
        GameEventManager.FlyMode -= FlyMode;
        GameEventManager.StopFlyMode -= StopFlyMode;
        GameEventManager.GameStopIdle -= GameStopIdle;
        GameEventManager.MoveRunnerAndMonster -= HandleMoveRunnerAndMonster;
        GameEventManager.ForceShapeShift -= HandleForceShapeShift;
    }
    
    /*!\brief
     * Player get up a protection
     */
    public void OnTriggerProtection() {
        AppendState(RunnerState.Protection);
        // The first protection starts a timer, adds 0.8 base speed and shows a UI effect. A repeat
        // while it is active only restarts the existing timer, so the speed is not added twice.
        if(protectionTimerId == -1) { 
            Timer timer = TimerManager.GetInstance().CreateTimer(protectionDuration);
            timer.Tick += StopProtection;
            timer.Start();
            protectionTimerId = timer.timerId; 
            GameEventManager.TriggerProtection();
            // StopProtection later removes this same 0.8.
            PowerUp(0.8f);

            GameObject uiroot = GameObject.Find("UI Root");
            GameObject effect = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("kubile").gameObject;
            effect.transform.parent = uiroot.transform;
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            effect.transform.localScale = new Vector3(1000f, 1000f, 1000f);
            effect.layer = uiroot.layer;

            if(_gameGUI != null)
            {
                _gameGUI.ShowTouxiang();
            }
        } else {            
            // The timer is looked up by id and is simply skipped if it no longer exists.
            Timer timer = TimerManager.GetInstance().GetTimer(protectionTimerId);
            if(timer != null) {
                timer.Start();
            }
        }
    }

    private void FlyMode() {
        bFlyMode = true;
    }

    private void StopFlyMode() {
        bFlyMode = false;
    }

    /// <summary>
    /// Changes the base velocity by the given amount and raises the speed-up event with 8.
    /// </summary>
    private void PowerUp(float deltaSpeed = 0.8f) {
        GetComponent<ActionCtrl>().baseVelocity += deltaSpeed;
        GameEventManager.TriggerSpeedUp(8);
        SoundManager.PlayCollectPowerupSound();
    }

    /// <summary>
    /// The opposite of PowerUp; callers must use the same amount so the base velocity returns to
    /// its old value.
    /// </summary>
    private void PowerDown(float deltaSpeed = 0.8f) {
        GetComponent<ActionCtrl>().baseVelocity -= deltaSpeed;
        GameEventManager.TriggerSlowDown(12);
    }

    void OnDestroy() {
        // Removes the static event handlers so that they no longer call into this destroyed
        // object.
        UnregisterEventListener();
    }

    private void LoadPet() {
        string[] petName = new string[]{ "mogu", "tuzi", "xiaoji", "WhiteTurnip", "xiaodaishu", "woniu", "longmao", "yingwu", "xiaohuli", "qingwa", "yang", "qie", "shayu"};
        int iPetID = PlayerConfig.iCurUsedPet;
        // Any pet index at or past the end of the name table loads no pet.
        if(iPetID >= petName.Length)
            return;

        string path = petName[iPetID];
        UnityEngine.Object prefab = Resources.Load("Pets/"+path);
        // The spawned pet is not kept in a field; it only needs to exist in the scene.
        GameObject petObj = (GameObject)GameObject.Instantiate(prefab);
        prefab = null;
    }

    private void GameStopIdle() {
        PowerupItemAttribute item =  PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
        // With the start-sprint item in use, the sprint starts 0.2 s later. A character with the
        // protection skill then gets protection 0.5 s after sprintDuration. With the defaults that
        // is at 5.5 s, after the sprint ending at 5.2 s.
        if(item != null && item.bUse)
        {
            PlayerConfig.SavePowerupsConfig();
            
            //start sprint
            StartCoroutine(GameStartSprint());
            
            CharacterAttribute chara = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
            CharacterAttribute chara_upgrade = PlayerConfig.GetCharacterAttribute(chara.id, chara.curLevel);
            if(chara_upgrade.specialSkillType == CharacterSkillType.CA_SKILL_PROTECTION)
            {
                // Delayed so that protection starts after the sprint, which clears the Protection
                // bit when it ends.
                float fDelay = sprintDuration + 0.5f;
                protectionDuration = chara_upgrade.curSkillValue;
                Invoke("OnTriggerProtection", fDelay);
            }
        }
        else 
        {
            CharacterAttribute chara = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
            CharacterAttribute chara_upgrade = PlayerConfig.GetCharacterAttribute(chara.id, chara.curLevel);
            if(chara_upgrade.specialSkillType == CharacterSkillType.CA_SKILL_PROTECTION)
            {
                // Without the item, protection starts at once, using the skill value as its
                // duration.
                protectionDuration = chara_upgrade.curSkillValue;
                OnTriggerProtection();
            }
        }
    }

    /// <summary>
    /// True while GameOverSprint runs, from its start until the reborn event fires.
    /// </summary>
    bool bTriggerSiwangChongci = false;

    public bool IsInSiwangChongci() {
        return bTriggerSiwangChongci;
    }

    IEnumerator GameOverSprint() {
        bTriggerSiwangChongci = true;
        //bring to the previous z plane
        if(this.transform.position.z > 1f)
        {
            // Moves the runner back to z = 1 and moves the camera by the same amount. Example: z 3
            // gives a delta of 2, so the camera z drops by 2.
            Vector3 pos_v = this.transform.position;
            pos_v.z = 1f;
            float delta = this.transform.position.z - pos_v.z;
            this.transform.position = pos_v;
            pos_v = Camera.main.transform.position;
            pos_v.z -= delta;
            Camera.main.transform.position = pos_v;

            //bring to a fixed height in the camera's view
            Vector3 world2screen = Camera.main.WorldToViewportPoint(this.transform.position);
            // Places the runner at 60% of the viewport height at its current x and depth.
            Vector3 view_lowest = Camera.main.ViewportToWorldPoint(new Vector3(world2screen.x, 0.6f, world2screen.z));
            pos_v = this.transform.position;
            pos_v.y = view_lowest.y;
            this.transform.position = pos_v;
        }
        //freeze the y position, release the x position
        this.rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
        // OR and then XOR always leaves X unfrozen, whatever it was before, while Y stays frozen.
        this.rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
        this.rigidbody.constraints ^= RigidbodyConstraints.FreezePositionX;

        // Sprint also sets Protection, so the runner cannot be hurt during this dash.
        SetupSprint(sprintDuration);

        //spawn the wenzi
        GameObject uiroot = GameObject.Find("UI Root");
        GameObject wenziObj = NGUITools.AddChild(uiroot, (GameObject)Resources.Load("UI/wenzi/siwangchongci"));
        wenziObj.transform.localPosition = Vector3.zero;
        wenziObj.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        wenziObj.transform.localScale = new Vector3(600f, 600f, 600f);
        //WAITING
        yield return new WaitForSeconds(sprintDuration);
        // Called after the sprint's length, then one more second passes before the reborn event.
        this.GetComponent<ActionCtrl>().GameOverSprintEnd();
        yield return new WaitForSeconds(1.0f);
        // The flag is cleared only after the reborn event has been raised.
        GameEventManager.TriggerGameReborn(); 
        bTriggerSiwangChongci = false;
    }

    IEnumerator GameStartSprint()
    {
        yield return new WaitForSeconds(0.2f);
        SetupSprint(sprintDuration);
    }

	public void HandleWeak() {
		CharacterAttribute chara = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		// The free reborn is used once per run, because Start set the count to 1. Its return also
		// skips ResetJishi.
		if(chara.specialSkillType == CharacterSkillType.CA_SKILL_FREEREBORN && freeRebornCount > 0) {
			FreeReborn();
			freeRebornCount --;
			return;
		} else {
            PowerupItemAttribute item =  PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
            if(item != null && item.bUse)
            {
                PlayerConfig.SavePowerupsConfig();
                StartCoroutine(GameOverSprint());
            }
            else
            {
                GameEventManager.TriggerGameReborn();
            }
        }

        // Reached by the death-sprint and plain-reborn paths only.
        if(_gameGUI != null)
        {
            _gameGUI.ResetJishi();
        }
    }

    
    private void FreeReborn() {
		PlatformGenerator pf = GameObject.Find("/PlatformManager").GetComponent(typeof(PlatformGenerator)) as PlatformGenerator;

		// pause game
		Camera.main.GetComponent<CameraTrack>().GamePause();

        // relocate position.
        Vector3 rebornPt = pf.GetRebornPoint();
		// Vector3.zero means "no reborn point"; the runner then stays where it is.
		if(rebornPt != Vector3.zero) {
			transform.position = rebornPt;
            collider.enabled = true;
		}

		//set hp		
		CharacterAttribute chara = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		CharacterAttribute cur_chara = PlayerConfig.GetCharacterAttribute(chara.id, chara.curLevel);
		// Example: a maximum of 170 and a skill value of 0.5 gives 85 HP.
		lifeHP = GameData.MaxLifeHP * cur_chara.curSkillValue;
		
		// image setup
		gameObject.SetActive(false);
		// The runner object is hidden while the reborn light effect plays around it.
		UnityEngine.Object prefab = Resources.Load("Animations/plane_guangsu");
		GameObject fxRebornLight = (GameObject)GameObject.Instantiate(prefab);
			fxRebornLight.transform.parent = transform;
			fxRebornLight.transform.localPosition = new Vector3(0.1f, 0.1f, 0f);
			fxRebornLight.GetComponent<RebornLight>().runner = transform;
		prefab = null;

		// Timeline: at 0.8 s the runner reappears and enemies are cleared, and at 1.3 s X movement
		// is released and the game resumes.
		Invoke("FreeRebornPhase1", 0.8f);
		Invoke("ClearEnemyAfterFreeReborn", 0.8f);
		Invoke("FreeRebornPhase2", 1.3f);
	}

    private void FreeRebornPhase1()
    {
        // general runner setup
        rigidbody.velocity = Vector3.zero;
		GetComponent<ActionCtrl>().OnTriggerFlash();
		gameObject.SetActive(true);
		
		// Freezes X and, through OR then XOR, always leaves Y free, so the runner drops straight
		// down.
		rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
		rigidbody.constraints |= RigidbodyConstraints.FreezePositionY; 
		rigidbody.constraints ^= RigidbodyConstraints.FreezePositionY;

		GetComponent<ActionCtrl>().UseGravity(true);
		GetComponent<ActionCtrl>().EnableHandleFailLevel(false);
        GetComponent<ActionCtrl>().CanTap = true;
		// Clearing Dead lets Update handle the next fall again.
		GetComponent<Runner>().SubState(RunnerState.Dead);
        animation.Play("run");
		SoundManager.PlaySfxRebornDrop();
    }
    
    private void ClearEnemyAfterFreeReborn() {
        // clear enemy middle phase
		SoundManager.PlaySfxClearFullEnemy();
		GameEventManager.TriggerClearFullScreenEnemy();
    }
    
    private void FreeRebornPhase2() {
		// OR then XOR always leaves X free, so the run can go on once the camera resumes.
		rigidbody.constraints |= RigidbodyConstraints.FreezePositionX; 
		rigidbody.constraints ^= RigidbodyConstraints.FreezePositionX;
        
        // resume game
		Camera.main.GetComponent<CameraTrack>().GameResume();
    }
}
