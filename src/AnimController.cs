/*
 * Plays the player character's legacy Animation clips in response to GameEventManager events, and
 * fires the attack, critical-strike and particle effects that go with them. Start subscribes the
 * handlers and caches the AnimationStates, and OnDestroy removes the same handlers. Most handlers
 * cross-fade one clip and record its name in lastAnim, which GetAnimationName returns and Update
 * uses to chain idles. Hurt and short attacks play on layer 1 and then queue the base clip that
 * was playing, so the character goes back to it. Punch timing is measured in FixedUpdate, and a
 * critical strike is armed by the hit count kept in HitMonster.
 */
using UnityEngine;
using System.Collections;

public class AnimController : MonoBehaviour {

	/// <summary>
	/// Seconds of FixedUpdate time after a punch during which the next punch counts as continuous
	/// and keeps advancing shortAttackIdx.
	/// </summary>
	private const float continuousAttackInterval = 1f;
	/// <summary>
	/// Number of hits counted while the combo timer runs that arms isCombo.
	/// </summary>
	private const int comboHitLimit = 2;

	/// <summary>
	/// The same three clip names that Start looks up for huddleUp, huddleUp2 and huddleUp3.
	/// </summary>
	public static string[] rollOverName = { "roll over", "roll over02", "roll over03"};

	private AnimationState runned;
	private AnimationState landed;
	private AnimationState rolling;
	private AnimationState jumped;
	private AnimationState falled;
	private AnimationState jumpTwo;
	private AnimationState[] sprinted;
	private AnimationState died;
	private AnimationState idled;
	private AnimationState[] livelyRuns;
	private AnimationState normalFly;
	private AnimationState huddleUp;
    private AnimationState huddleUp2;
	private AnimationState flyMode;
	private AnimationState huddleUp3;
	private AnimationState animAttack;
	/// <summary>
	/// Name of the clip most recently requested. It stays null until the first handler runs, which
	/// is why Update checks it for null.
	/// </summary>
	private string lastAnim;
	//insert a lively run animation after idle
	private bool insertLivelyRun;
	/// <summary>
	/// Set by HuddleUp and HuddleUp2 and consumed by Runned, which then plays the landing03 roll
	/// before the run loop.
	/// </summary>
	private bool insertRolling;
	/// <summary>
	/// True while FixedUpdate's window after the last punch is open; it picks whether the next
	/// short attack keeps the advanced clip index.
	/// </summary>
	private bool isContinuousAttack;
	/// <summary>
	/// Guards the OneHit branch against re-entry while that branch is still running.
	/// OnPunchComplete clears it before the branch returns.
	/// </summary>
	private bool bBeganAttack;
	private bool bStartContinuousAttack;
	private float attackInterval;
	/// <summary>
	/// Index into the short attack names and effects. It carries over between punches, so a
	/// continuous chain can advance through the clips.
	/// </summary>
	private int shortAttackIdx;
	/// <summary>
	/// Alternates: after a critical hit the next OneHit is forced to be non-critical.
	/// </summary>
	private bool bCriticalStrike;

	/// <summary>
	/// Null when no combo window is open. ComboTimerComplete sets it back to null.
	/// </summary>
	private Timer comboTimer;
	private bool isCombo;
	private int comboCount;

	void Start () {
		//init message listener
		GameEventManager.Jumped += Jumped;
		GameEventManager.JumpTwo += JumpTwo;
		GameEventManager.Landed += Landed;
		GameEventManager.Falled += Falled;
		GameEventManager.Runned += Runned;
		GameEventManager.Sprint += Sprinted;
		GameEventManager.Idled += Idled;
		GameEventManager.SpeedUp += SpeedUp;
		GameEventManager.SlowDown += SlowDown;
		GameEventManager.InsertLivelyRun += LivelyRun;
		GameEventManager.HuddleUp += HuddleUp;
        GameEventManager.HuddleUp2 += HuddleUp2;
		GameEventManager.FlyMode += FlyMode;
		GameEventManager.StopFlyMode += StopFlyMode;
		GameEventManager.HuddleUp3 += HuddleUp3;
		GameEventManager.Attack += Attack;
		GameEventManager.Hurt += Hurt;
		GameEventManager.HitMonster += HitMonster;

		// Each clip is looked up by name on the Animation component, so these names must match the
		// clips it holds.
		runned = animation["run"];
		landed = animation["landing"];
		jumped = animation["jump up"];
		falled = animation["jump down"];
		jumpTwo = animation["jump two"];
		sprinted = new AnimationState[3]{ animation["fly02"], animation["fly03"], animation["fly04"] };
		normalFly = animation["fly"];
		died = animation["die"];
		livelyRuns = new AnimationState[2]{ animation["run02"], animation["run03"] };
		huddleUp = animation["roll over"];
        huddleUp2 = animation["roll over02"];
		flyMode = animation["rotation"];
		rolling = animation["landing03"];
		huddleUp3 = animation["roll over03"];
		animAttack = animation["attack"];
		
		// Loop repeats the clip. ClampForever holds the last frame and keeps the state playing.
		runned.wrapMode = WrapMode.Loop;
		landed.wrapMode = WrapMode.ClampForever;	
		jumped.wrapMode = WrapMode.ClampForever;
		falled.wrapMode = WrapMode.ClampForever;
		jumpTwo.wrapMode = WrapMode.ClampForever;
		died.wrapMode = WrapMode.ClampForever;
		normalFly.wrapMode = WrapMode.Loop;
		huddleUp.wrapMode = WrapMode.Loop;
        huddleUp2.wrapMode = WrapMode.ClampForever;
		flyMode.wrapMode = WrapMode.Loop;
		rolling.wrapMode = WrapMode.ClampForever;

		for (int i = 0; i < livelyRuns.Length; i ++) {
			livelyRuns[i].wrapMode = WrapMode.ClampForever;
		}
		for (int i = 0; i < sprinted.Length; i ++) {
			sprinted[i].wrapMode = WrapMode.ClampForever;
			// The three sprint clips play at 1.5 times their normal speed.
			sprinted[i].speed = 1.5f;
		}
		huddleUp3.wrapMode = WrapMode.ClampForever;
		if (animAttack != null) {
			animAttack.wrapMode = WrapMode.ClampForever;
		}
		flyMode.speed = 1.5f;

		insertLivelyRun = false;	
		insertRolling = false;

        // Spawns the strike effect for the current character from ParticlePool and places it at x
        // = -1000. Any other character value spawns nothing here.
        if (GameState.iCurrentCharacter == 0)
        {
            GameObject baoji = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("baoji").gameObject;
            baoji.transform.localPosition = new Vector3(-1000, 0, 0);

            GameObject gongji_1 = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("gongji_1").gameObject;
            gongji_1.transform.localPosition = new Vector3(-1000, 0, 0);
        }
        else if (GameState.iCurrentCharacter == 1)
        {
            GameObject LoveStrikeEffect = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("LoveStrikeEffect").gameObject;
            LoveStrikeEffect.transform.localPosition = new Vector3(-1000, 0, 0);
        }
        else if (GameState.iCurrentCharacter == 2)
        {
            GameObject OrangeLightningEffect = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("OrangeLightningEffect").gameObject;
            OrangeLightningEffect.transform.localPosition = new Vector3(-1000, 0, 0);
        }
        else if (GameState.iCurrentCharacter == 3)
        {
            GameObject RainbowStrikeEffect = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("RainbowStrikeEffect").gameObject;
            RainbowStrikeEffect.transform.localPosition = new Vector3(-1000, 0, 0);
        }
        else if (GameState.iCurrentCharacter == 4)
        {
            GameObject FireStrikeEffect = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("FireStrikeEffect").gameObject;
            FireStrikeEffect.transform.localPosition = new Vector3(-1000, 0, 0);
        }

		//Load hit monster particle
		GameObject shuaidaile = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn ("shuaidaile").gameObject;
		GameObject perfect = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn ("perfect").gameObject;
		GameObject kubile = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn ("kubile").gameObject;
		GameObject siwangchongci = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn ("siwangchongci").gameObject;
		shuaidaile.transform.localPosition = new Vector3 (-1000, 0, 0);
		perfect.transform.localPosition = new Vector3 (-1000, 0, 0);
		kubile.transform.localPosition = new Vector3 (-1000, 0, 0);
		siwangchongci.transform.localPosition = new Vector3 (-1000, 0, 0);
	}

	/// <summary>
	/// The events are static, so a handler left subscribed would still be called after this
	/// component is destroyed.
	/// </summary>
	void OnDestroy() {
		GameEventManager.Jumped -= Jumped;
		GameEventManager.JumpTwo -= JumpTwo;
		GameEventManager.Landed -= Landed;
		GameEventManager.Falled -= Falled;
		GameEventManager.Runned -= Runned;
		GameEventManager.Sprint -= Sprinted;
		GameEventManager.Idled -= Idled;
		GameEventManager.SpeedUp -= SpeedUp; 
		GameEventManager.SlowDown -= SlowDown;
		GameEventManager.InsertLivelyRun -= LivelyRun;
		GameEventManager.HuddleUp -= HuddleUp;
        GameEventManager.HuddleUp2 -= HuddleUp2;
		GameEventManager.FlyMode -= FlyMode; 
		GameEventManager.StopFlyMode -= StopFlyMode;
		GameEventManager.HuddleUp3 -= HuddleUp3;
		GameEventManager.Attack -= Attack;
		GameEventManager.Hurt -= Hurt;
		GameEventManager.HitMonster -= HitMonster;
	}

	/// <summary>
	/// Returns null if no animation handler has run yet.
	/// </summary>
	public string GetAnimationName() {
		return lastAnim;
	}
	
	protected void HuddleUp () {
		lastAnim = huddleUp.name;
		animation.CrossFade (huddleUp.name, 0.1f);
		insertRolling = true;
	}

    protected void HuddleUp2(float duration)
    {
        // Stretches the clip to fill duration seconds. For example, a 0.5 s clip with duration 2
        // gets speed 0.25. A duration of 0 gives an infinite speed.
        huddleUp2.speed = huddleUp2.length / duration;
        lastAnim = huddleUp2.name;
        animation.CrossFade(huddleUp2.name, 0.1f);
        insertRolling = true;
    }
	
	/// <summary>
	/// Unlike HuddleUp and HuddleUp2, this does not set insertRolling, so the next Runned does not
	/// play the roll.
	/// </summary>
	protected void HuddleUp3(float duration) {
		huddleUp3.speed = huddleUp3.length / duration;
		lastAnim = huddleUp3.name;
		animation.CrossFade (huddleUp3.name, 0.1f);
	}
	
	protected void Jumped() {
		lastAnim = jumped.name;
		animation.CrossFade (jumped.name, 0.1f);
	}
	
	protected void JumpTwo() {
		lastAnim = jumpTwo.name;
		animation.CrossFade (jumpTwo.name, 0.1f);
		// After the double-jump clip, jump down is queued, so the fall follows without a separate
		// Falled event.
		animation.CrossFadeQueued(falled.name, 0.1f);
	}
	
	protected void Landed() {
		lastAnim = landed.name;
		animation.CrossFade (landed.name, 0.1f);
        SoundManager.PlayLanded();
	}
	
	protected void Falled() {
		lastAnim = falled.name;
		animation.CrossFade (falled.name, 0.1f);
	}

	/// <summary>
	/// The checks run in order: landing, then lively run, then rolling, then a plain run. While
	/// landing is playing the run is only queued, and both insert flags stay set for a later call.
	/// </summary>
	protected void Runned() {
		lastAnim = runned.name;
		if (animation.IsPlaying (landed.name)) {
			animation.CrossFadeQueued(runned.name, 0.1f);

		} else if(insertLivelyRun) {
			insertLivelyRun = false;
			// With int arguments the upper bound is excluded, so the index is 0 or 1.
			int randomIdx = Random.Range(0, livelyRuns.Length);
			animation.CrossFade(livelyRuns[randomIdx].name, 0.1f);
			animation.CrossFadeQueued(runned.name, 0.1f);
		} else if(insertRolling) {
			insertRolling = false;
			animation.CrossFade(rolling.name, 0.05f);
			animation.CrossFadeQueued(runned.name, 0.05f);
		} else {
			// With no fade length given, CrossFade uses its default fade time.
			animation.CrossFade(runned.name);
		}
	}
	
	public void Sprinted() {
		// lastAnim records only fly02, although fly03 and fly04 are queued to play after it.
		lastAnim = sprinted[0].name;
		animation.CrossFade (sprinted [0].name, 0.1f);
		animation.CrossFadeQueued (sprinted [1].name, 0.1f);
		animation.CrossFadeQueued (sprinted [2].name, 0.1f);
	}
	
	public void NormalFly() {
		lastAnim = normalFly.name;
		animation.CrossFade (normalFly.name, 0.1f);
	}

	public void Died() {
		lastAnim = died.name;
		// Play switches to the clip at once, with no cross-fade.
		animation.Play (died.name);
	}

	public void Weak() {
		// The wuli clip is looked up by name on each call rather than cached in Start.
		lastAnim = "wuli";
		animation.Play ("wuli");
	}

	private void SpeedUp(float deltaSpeed) {
	
	}
	private void SlowDown(float deltaSpeed) {
	
	}
	
	private void LivelyRun() {
		// Only raises the flag. The lively run plays on the next Runned call that does not find
		// landing playing.
		insertLivelyRun = true;
	}
	
	private void FlyMode() {
		lastAnim = flyMode.name;
		animation.CrossFade (flyMode.name, 0.1f);
	}

	private void StopFlyMode () {
		// Leaving fly mode reuses the fall animation.
		Falled ();
	}

	private void Hurt() {
		//save last anim state
		string lastState = lastAnim;
		// The first base clip found playing, checked in the order run, jump up, jump two, jump
		// down, wins. If none is playing, the saved lastAnim is used, which can itself be
		// shoushang after an earlier hurt.
		string[] baseClips = new string[]{runned.name, jumped.name, jumpTwo.name, falled.name};
		for (int i = 0; i < baseClips.Length; i++) {
			if (animation.IsPlaying(baseClips[i])) {
				lastState = baseClips[i];
				break;
			}
		}

		string clipName = "shoushang";
		// On layer 1 at full weight, the hurt clip overrides the base clips on layer 0 while it
		// plays.
		animation [clipName].layer = 1;
		animation [clipName].weight = 1;
		animation.CrossFade (clipName);
		
		// Jump two is not queued again, because JumpTwo already queued jump down after it.
		if (lastState != jumpTwo.name) {
			animation.CrossFadeQueued(lastState);
		}
		lastAnim = clipName;

		StartCoroutine (HurtStop ());
	}

	/// <summary>
	/// Freezes X movement for 0.1 s. A freeze that was already set before the hurt is kept.
	/// </summary>
	private IEnumerator HurtStop () {
		bool frozen = (rigidbody.constraints & RigidbodyConstraints.FreezePositionX) != 0;
		// Sets only the X freeze bit and keeps any other constraints.
		rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
		yield return new WaitForSeconds(0.1f);
		if (!frozen) {
			rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionX;
		}
	}



	private void Attack(AttackState state) {
		if (state == AttackState.LongRange) {
			// Picks the clip to return to the same way Hurt does. The attack clip then starts at
			// once with Play, and the bullet is fired 0.15 s later by OnFire.
			string lastState = lastAnim;
			string[] baseClips = new string[]{runned.name, jumped.name, jumpTwo.name, falled.name};
			for (int i = 0; i < baseClips.Length; i++) {
				if (animation.IsPlaying(baseClips[i])) {
					lastState = baseClips[i];
					break;
				}
			}

			lastAnim = animAttack.name;
			float delay = 0.15f;
			animation.Play (animAttack.name);
            SoundManager.PlayPunchSfx();

			if (lastState != jumpTwo.name) {
				animation.CrossFadeQueued(lastState);
			}
			//for long range attack
			StartCoroutine(OnFire(delay));
		} 
		else if (state == AttackState.OneHit && !bBeganAttack) {
			bBeganAttack = true;
			GameEventManager.TriggerCheckHit();

			if (bCriticalStrike) {
				bCriticalStrike = false;
			} else {
				// IsCriticalStrike consumes a combo armed by HitMonster, so one combo gives one
				// critical hit.
				bCriticalStrike = IsCriticalStrike();
			}

			//save last anim state
			string lastState = lastAnim;
			string[] baseClips = new string[]{runned.name, jumped.name, jumpTwo.name, falled.name};
			for (int i = 0; i < baseClips.Length; i++) {
				if (animation.IsPlaying(baseClips[i])) {
					lastState = baseClips[i];
					break;
				}
			}
			
			// Indexes 2 and 3 share a clip, but index 3 selects the critical effect. The choice
			// order is critical, then not running (index 2), then continuous (keep the index,
			// wrapping at 4), otherwise 0.
			string[] shortAttackName = {"short attack01", "short attack02", "short attack03", "short attack03"};
			if (bCriticalStrike) {
				shortAttackIdx = 3;
			} else if (lastState != runned.name) {
				shortAttackIdx = 2;
			} else if (isContinuousAttack) {
				if (shortAttackIdx >= shortAttackName.Length) {
					shortAttackIdx = 0;
				}
			} else {
				shortAttackIdx = 0;
			}
			
			string clipName = shortAttackName [shortAttackIdx];
			animation [clipName].layer = 1;
			animation [clipName].weight = 1;
			// The short attack plays at 1.2 times normal speed, on layer 1 like the hurt clip.
			animation[clipName].speed = 1.2f;
			animation.CrossFade (clipName);
			
			if (lastState != jumpTwo.name) {
				animation.CrossFadeQueued(lastState);
			}
			lastAnim = clipName;
			
            // Character 0, and any value other than 1 to 4, uses these per-index effects.
            // Characters 1 to 4 use one effect for every index.
            string[] effectName = { "gongji_1", "gongji_2", "gongji_3", "baoji" };
            if (GameState.iCurrentCharacter == 1)
            {
                effectName = null;
                effectName = new string[] { "LoveStrikeEffect", "LoveStrikeEffect", "LoveStrikeEffect", "LoveStrikeEffect" };
            }
            else if (GameState.iCurrentCharacter == 2)
            {
                effectName = null;
                effectName = new string[] { "OrangeLightningEffect", "OrangeLightningEffect", "OrangeLightningEffect", "OrangeLightningEffect" };
            }
            else if (GameState.iCurrentCharacter == 3)
            {
                effectName = null;
                effectName = new string[] { "RainbowStrikeEffect", "RainbowStrikeEffect", "RainbowStrikeEffect", "RainbowStrikeEffect" };
            }
            else if (GameState.iCurrentCharacter == 4)
            {
                effectName = null;
                effectName = new string[] { "FireStrikeEffect", "FireStrikeEffect", "FireStrikeEffect", "FireStrikeEffect" };
            }

            ShortAttackParticle(effectName[shortAttackIdx], shortAttackIdx, GameState.iCurrentCharacter);

            // Index 2 jumps to 4, as does critical index 3 through the increment, so the next
            // continuous punch wraps to 0. For example, running punches inside the window go 0, 1,
            // 2, 0, and index 3 is reached only through a critical hit.
            if (shortAttackIdx == 2) {
                shortAttackIdx += 2;
            } else {
                shortAttackIdx ++;
            }

            SoundManager.PlaySfxHitStart();
            // OnPunchStart resets the interval, and OnPunchComplete then reopens the continuous
            // window that FixedUpdate times.
            OnPunchStart();
			CheckHitEnemy();
            OnPunchComplete();
		}
	}

	private IEnumerator OnFire (float delay) {
		yield return new WaitForSeconds(delay);
		// The prefab is loaded from Resources on each shot. The bullet appears 0.2 units along X
		// from the centre of the collider bounds.
		Object prefab = Resources.Load("props/armory/quantao bullet");
		GameObject bullet = (GameObject)Instantiate(prefab);
		bullet.transform.position = rigidbody.collider.bounds.center + new Vector3(0.2f, 0, 0);
		prefab = null;
	}

	/// <summary>
	/// Spawns the short attack particle.
	/// </summary>
	/// <param name="effectName">Effect name.</param>
	/// <param name="animIdx">Anim index.</param>
    private void ShortAttackParticle(string effectName, int animIdx, int characterid = 0)
    {
        // Each effect is parented to this character at its local origin, so it follows the
        // character. Character values outside 0 to 4 spawn nothing.
        if (characterid == 0)
        {
            GameObject effect = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn(effectName).gameObject;
            effect.transform.parent = transform;
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localScale = new Vector3(1, 1, 1);
            if (animIdx >= 2)
            {
                effect.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            if (animIdx == 3)
            {
                effect.transform.localPosition = new Vector3(0, 0.1f, 0);
                // A critical hit also spawns gongji_3 as index 2, so the baoji effect appears with
                // a second effect under it.
                ShortAttackParticle("gongji_3", 2, 0);
            }
        }
        else if (characterid == 1 ||
                 characterid == 2 ||
                 characterid == 3 ||
                 characterid == 4)
        {
            GameObject effect = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn(effectName).gameObject;
            effect.transform.parent = transform;
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localScale = new Vector3(1, 1, 1);

			Debug.Log ("shortattack animIdx " + animIdx);
			// The later checks overwrite the earlier ones: index 0 gives (10,90,0), index 1 gives
			// (90,90,0), and indexes 2 and 3 give (30,90,0).
			if (animIdx == 0) {
				effect.transform.localEulerAngles = new Vector3(10, 90, 0);
			}
			if (animIdx >=1 ) {
				effect.transform.localEulerAngles = new Vector3(90, 90, 0);
			}
            if (animIdx >= 2)
            {
                effect.transform.localEulerAngles = new Vector3(30, 90, 0);
            }
            if (animIdx == 3)
            {
                effect.transform.localPosition = new Vector3(0, 0.1f, 0);

                // The extra spawn passes character 0, so the second copy of the effect gets
                // character 0's zero rotation instead of the rotations above.
                if (characterid == 1)
                {
                    ShortAttackParticle("LoveStrikeEffect", 2, 0);
                }
                else if (characterid == 2)
                {
                    ShortAttackParticle("OrangeLightningEffect", 2, 0);
                }
                else if (characterid == 3)
                {
                    ShortAttackParticle("RainbowStrikeEffect", 2, 0);
                }
                else if (characterid == 4)
                {
                    ShortAttackParticle("FireStrikeEffect", 2, 0);
                }
            }
        }
    }

	private void CheckHitEnemy() {
		// Exactly one of the two events fires for each OneHit.
		if (bCriticalStrike) {
			GameEventManager.TriggerCriticalStrike();
		} else {
			GameEventManager.TriggerClearAttackRange();
		}
	}

    private void OnPunchStart() {
        attackInterval = 0;
        bStartContinuousAttack = false;
    }

    private void OnPunchComplete() {
        bBeganAttack = false;
        bStartContinuousAttack = true;
    }

	protected void Idled () {
		string[] idles = {"idle A01", "idle B02", "idle C03", "idle D04"};
		// Random.Range with int arguments excludes the upper bound, so this picks any of the four.
		int nextIdx = Random.Range (0, idles.Length);
		lastAnim = idles [nextIdx];
		animation.CrossFade (lastAnim);
		// The chosen idle's state is cached and clamped each time, since the index changes on
		// every call.
		idled = animation [lastAnim];
		idled.wrapMode = WrapMode.ClampForever;
	}

	void Update() {
		// Whenever the current idle clip has stopped playing, another random idle is picked.
		if (lastAnim != null && lastAnim.Contains ("idle") && !animation.IsPlaying (lastAnim)) {
			Idled();
		}
	}

    void FixedUpdate()
    {
        // Accumulates fixed-step time after each punch. With a 0.02 s step, the window stays open
        // for 50 steps, then closes and clears isContinuousAttack.
        if (bStartContinuousAttack)
        {
            attackInterval += Time.fixedDeltaTime;
            if (attackInterval >= continuousAttackInterval)
            {
                attackInterval = 0;
                isContinuousAttack = false;
                bStartContinuousAttack = false;
            }
            else {
                isContinuousAttack = true;
            }
        }
    }

	private bool IsCriticalStrike() {
		// Returns whether a combo was armed and clears it, so the next call returns false until
		// HitMonster arms one again.
		bool resp = isCombo;
		if (isCombo) {
			isCombo = false;
		}

		return resp;
	}

	/// <summary>
	/// The first hit creates a 1.5 s one-shot timer and counts 1. Later hits count only while the
	/// timer runs. At comboHitLimit (2) the count resets and a combo is armed. Below that the timer
	/// is restarted, so each hit extends the window.
	/// </summary>
	private void HitMonster() {
		if (comboTimer == null) {
			comboTimer = TimerManager.GetInstance().CreateTimer(1.5f, TimerType.Once, -1);
			comboTimer.OnComplete += ComboTimerComplete;
			comboTimer.Start();
			comboCount ++;
		}
		else {
			if (!comboTimer.IsStop()) {
				comboCount ++;
			}

			// For example, the first hit counts 1 and a second hit inside 1.5 s reaches 2. The
			// count then resets and isCombo is set, and the timer is not restarted, so its
			// completion clears isCombo unless an attack consumes it first.
			if (comboCount >= comboHitLimit) {
				comboCount = 0;
				isCombo = true;
			}
			else {
				comboTimer.Restart();
			}
		}
	}

	/// <summary>
	/// Dropping the timer makes the next HitMonster create a new one and start counting from 1.
	/// </summary>
	private void ComboTimerComplete() {
		comboCount = 0;
		comboTimer = null;
		isCombo = false;
	}
}
