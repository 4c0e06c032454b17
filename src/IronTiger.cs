/*
 * Drives a temporary transformed form of the runner. For duration seconds it replaces the runner
 * as the camera's target and as the platform generator's runner; then a one-shot timer calls
 * StopShapeShifting to hand both back, reactivate the runner and destroy this object. FixedUpdate
 * holds x velocity at baseVelocity and applies its own gravity force. Update turns a pending tap
 * into a jump, ends the game on a fall below gameOverY and refreshes the shared distance and gold
 * totals. Collisions are sorted by the side of the contact normal, candy triggers add to the
 * per-game counts, and the run animation drives footstep camera shakes.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class IronTiger : MonoBehaviour
{
	public float Vy = 3f;
	public float baseVelocity = 1f;
	public Transform runner; 
	public float duration = 5f;
	public float gravityFactor = 1f;
	public float gameOverY = -0.5f;
	public float additionalSpeed = 0.5f;
	/// <summary>
	/// Layer mask with only layer 8 set, used by the downward raycast in OnThePlatform.
	/// </summary>
	public int groundLayer = 1 << 8;
	public bool turnCamera = false;
	public float runAnimSpeed = 1f;
	public bool shakeGround = true;

	private AnimationState animRun;
	private AnimationState animJump;
	private AnimationState animHit;
	private bool tapEnded;
	private bool canTap;
	private float gravity;
	private float gravityAcceleration = -9.8f;
	private int curJumpCount;
	private bool isJumping;

	private Collision frontCollider;
	private bool canMove;	
	private bool isGameOver;
	
	private int timerId;
	
	private GameObject platformManager;
	
	void Start () 
	{
		animRun = animation["run"];
		animJump = animation["jump up"];
		animHit = animation["hit"];
		
		animRun.wrapMode = WrapMode.Loop;
		animJump.wrapMode = WrapMode.ClampForever;
		animHit.wrapMode = WrapMode.ClampForever;
		
		animRun.speed = runAnimSpeed;
		
		// With Vy 3 and gravityAcceleration -9.8 the ratio is about 0.306, so the jump clip plays
		// at about 1.13 times normal speed.
		animJump.speed = Mathf.Abs(Vy / gravityAcceleration)/0.27f;
		
		canMove = true;
		tapEnded = false;
		canTap = true;
		isGameOver = false;
		isJumping = false;
		
		//初始runner速度 
		rigidbody.velocity += new Vector3(baseVelocity - rigidbody.velocity.x, 0, 0);
		
		Camera.main.GetComponent<CameraTrack>().Target = transform;
		
		//计时
		Timer timer = TimerManager.GetInstance().CreateTimer(duration, TimerType.Once, -1);
		// The id is kept so GameOver can stop this timer before it fires.
		timerId = timer.timerId;
		timer.Tick += StopShapeShifting;
		timer.Start();
		
		GameEventManager.TriggerSpeedUp(8);
		
		platformManager = GameObject.FindWithTag(TagManager.PlatformManager);
		platformManager.GetComponent<PlatformGenerator>().SetRunner(gameObject);
		
		GameEventManager.GameOver += GameOver;
		
		// Seeds the shared position so the first Update adds no distance for the spot where this
		// form appeared.
		Runner.distanceTraveled = transform.position.x;
	}
	
	private void DoShake()
	{
		Debug.Log("Tiger shake");
		// DoShake and DoShakeTiger differ only in shake duration, 0.15 against 0.25 seconds.
		Camera.main.GetComponent<PeriodicShake>().duration = 0.15f;
		Camera.main.GetComponent<PeriodicShake>().magnitude = 0.035f;
		Camera.main.GetComponent<PeriodicShake>().speed = 20;
		Camera.main.GetComponent<PeriodicShake>().PlayShake(true, true, false);
	}
	private void DoShakeTiger()
	{
		Camera.main.GetComponent<PeriodicShake>().duration = 0.25f;
		Camera.main.GetComponent<PeriodicShake>().magnitude = 0.035f;
		Camera.main.GetComponent<PeriodicShake>().speed = 20;
		Camera.main.GetComponent<PeriodicShake>().PlayShake(true, true, false);
	}
	
	
	//tiger和bear震动
	int footIdx = 0;
	void ShakeCamera()
	{
		if(shakeGround && animation.IsPlaying(animRun.name))
		{
			//bear
			if(gameObject.name.Contains("Bear"))
			{
				float normalTime = animRun.normalizedTime;
				// Fractional part of the looped clip time: a normalizedTime of 3.35 gives a phase
				// of 0.35.
				float phase = normalTime - Mathf.Floor(normalTime);
				Debug.Log("tiger ShakeCameratime " + phase);
				// Two footfalls per loop, at phase 0.34–0.36 and 0.89–0.92; footIdx alternates
				// between 1 and 2, so each window fires once even when several frames land inside
				// it.
				if(footIdx != 1 && phase > 0.34f && phase < 0.36f)
				{
					footIdx = 1;
					DoShake();
					SoundManager.PlayBearFootSound();
				}
				else if(footIdx != 2 && phase < 0.92f && phase > 0.89)
				{
					footIdx = 2;
					DoShake();
					SoundManager.PlayBearFootSound();
				}
			}
			else if(gameObject.name.Contains("IronTiger"))//tiger
			{
				float normalTime = animRun.normalizedTime;
				float phase = normalTime - Mathf.Floor(normalTime);
				// One step a loop: footIdx is set in the 0.5 to 0.6 window and cleared outside it.
				if(footIdx != 1 && phase > 0.5f && phase < 0.6f)
				{
					footIdx = 1;
					DoShakeTiger();
					SoundManager.PlayBearFootSound();
				}
				else if(phase <= 0.5f || phase >= 0.6f)
				{
					footIdx = 0;
				}
			}
		}
	}
	void Update () 
	{
		if(isGameOver) return;
		if(transform.position.y < gameOverY)
		{
			GameEventManager.TriggerGameOver();
		}
		// A tap is only consumed while the camera can move; during a pause tapEnded stays set, and
		// the jump happens once the camera can move again.
		if(canTap && tapEnded && Camera.main.GetComponent<CameraTrack>().CanMove)
		{
			tapEnded = false;
			Jump();
		}
		
		//着地
		if(rigidbody.velocity.y < -0.1f && frontCollider != null)
		{
			// Once falling, restores the layer collision that Jump may have switched off.
			ResetCollision();
		}
		
		//distance per game
		GameData.distancePerGame += transform.position.x - Runner.distanceTraveled;
		Runner.distanceTraveled = transform.position.x;
		ShakeCamera();
		
		//累计奖励刷新
		GameData.GoldSum = GameData.GoldValue * GameData.LolipopPerGame + GameData.MonsterValue * GameData.MonsterNum;
	}
	
	void FixedUpdate()
	{
		if( !isGameOver && canMove)
		{
			Vector3 velocity = rigidbody.velocity;
			velocity.x = baseVelocity;
			rigidbody.velocity = velocity;
		}
		// Force is gravityAcceleration times mass, so the resulting acceleration is
		// gravityAcceleration times gravityFactor whatever the mass: mass 2 and factor 1 give a
		// force of -19.6 and -9.8 per second squared. This force is applied even after game over.
		gravity = gravityAcceleration * rigidbody.mass * gravityFactor;
		rigidbody.AddForce(0, gravity, 0);
	}

	void OnCollisionEnter(Collision other)
	{
		if(isGameOver)
			return;
		string side = SideOfCube(other);
		// Any contact from below, on ground or on a creature, ends the jump so Jump can run again.
		if(side == "up" && isJumping)
		{
			isJumping = false;
		}
		if(other.collider.CompareTag(TagManager.Ground))// touch ground
		{
			// Blocked from the front: forward motion stops until an upward ground contact sets
			// canMove again, and the collision is kept for Jump and ResetCollision.
			if(side == "back")
			{
				canMove = false;
				frontCollider = other;
				rigidbody.velocity = Vector3.zero;
			}
			else if(side == "up" && !isGameOver)
			{
				canMove = true;
				animation.CrossFade(animRun.name);
			}	
		}
		else if(!other.collider.CompareTag(TagManager.Untagged))
		{
			if( side == "up")		//踩死小动物
			{
				// Destroy takes effect at the end of the frame, so the collider's bounds can still
				// be read below, before the collider is disabled.
				Destroy(other.gameObject);
				Transform baozha = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("baozha");
				// Places the effect at the creature's centre, 0.1 higher and half its x size
				// toward negative z.
				baozha.position = other.collider.bounds.center + new Vector3(0, 0.1f, -other.collider.bounds.size.x*0.5f);
				other.collider.enabled = false;
				SoundManager.PlayExposionSound();
			}
			else
			{
				OnImpact(other.transform);
				SoundManager.PlayTigerImpactSound();
			}
			// Counted for both stomps and knock-aways.
			GameData.MonsterNum++;
		}	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(TagManager.CandyYellow) || other.CompareTag(TagManager.CandyOrange) 
			|| other.CompareTag(TagManager.CandyRed) || other.CompareTag(TagManager.CandyBlue)
			|| other.CompareTag(TagManager.CandyGreen) || other.CompareTag(TagManager.CandyPink)
			|| other.CompareTag(TagManager.CandyPurple))
		{	//隐藏然后让生成器销毁			
			other.gameObject.SetActive(false);
			//显示获得糖果的特效
			Transform xingxing = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("xingxing");
			xingxing.position = transform.position;
			xingxing.localEulerAngles = new Vector3(0, 180, 0);
			
			//改变糖果数
			PetAttribute pet = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
			// The fraction of curExtraGem is dropped: 1.7 gives 2 candies per pickup and 0.9 gives
			// 1.
			int quantity = 1 + (int)(pet.curExtraGem);
			GameData.LolipopPerGame += quantity;
			GameData.GemPerGame ++ ;
		}
	}


	void OnFingerDown(FingerDownEvent e)
	{
		// Only records the tap; Update performs the jump in its next frame.
		tapEnded = true;
	}

	bool OnThePlatform(float distance = 10f)
	{

		Vector3 dir = transform.TransformDirection(Vector3.down);
		// Casts from the collider's centre along local down, hitting only groundLayer within
		// distance.
		if (Physics.Raycast(collider.bounds.center, dir, distance, groundLayer))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	void ResetCollision()
	{
		//如果停住 撞到物体   帮助人往前走
		if (frontCollider!=null && (frontCollider.collider!=null) && Physics.GetIgnoreLayerCollision(gameObject.layer , frontCollider.gameObject.layer))
		{
			//跳过
			Physics.IgnoreLayerCollision(gameObject.layer, frontCollider.gameObject.layer, false);
			// Cleared only when the layer pair was being ignored; IgnoreLayerCollision applies to
			// every object on those two layers, not just to this pair.
			frontCollider = null;
		}
	}
	
	void StopShapeShifting()
	{
		GameEventManager.TriggerStopShapeShifting("tiger");
		gameObject.SetActive(false);
		runner.gameObject.SetActive(true);
		// The runner reappears 0.5 above where this form ended.
		Vector3 lastPosition = transform.position;
		runner.position = lastPosition + new Vector3(0, 0.5f, 0);
		// Both the Tiger and the Bear states are removed from the runner.
		runner.GetComponent<Runner>().SubState(RunnerState.Tiger);
		runner.GetComponent<Runner>().SubState(RunnerState.Bear);
		// Lets physics move the runner again.
		runner.rigidbody.isKinematic = false;
		
		platformManager.GetComponent<PlatformGenerator>().SetRunner(runner.gameObject);
		
		GameEventManager.TriggerSlowDown(12);
		
		Camera.main.GetComponent<CameraTrack>().Target = runner;
		//Runner的粒子效果挪过来显示   变身完成了特效
		GameObject effect;
		UnityEngine.Object prefab = Resources.Load("Beasts/effect_disappear");
		effect = (GameObject)Instantiate(prefab);
		// Parenting makes the effect follow the runner.
		effect.transform.parent = runner;
		effect.transform.localPosition = new Vector3(0.1f, 0.1f, 0);
		effect.transform.localEulerAngles = new Vector3(0f, 270f, 0);
		prefab = null;
		
		Destroy(gameObject);
	}

	void Jump()
	{
		if(isJumping) return;//如果不再限制连跳，可以注销这句
		// Any running camera shake stops when a jump starts.
		Camera.main.GetComponent<PeriodicShake>().StopShake();
		
		isJumping = true;	
		
		// if the collider in front of his body is terrain 
		// ignore the collider when he is on top of a platform
		if (frontCollider!=null && frontCollider.collider!=null && frontCollider.collider.CompareTag(TagManager.Ground)&& OnThePlatform())
		{
			// Blocked by ground while standing on a platform, so collisions between the two layers
			// are ignored and the jump clears the blocking piece; ResetCollision restores them
			// while falling.
			Physics.IgnoreLayerCollision(gameObject.layer, frontCollider.gameObject.layer, true);
		}
		
		float velocityX = baseVelocity;
		// Replaces the whole velocity, which also zeroes z.
		rigidbody.velocity = new Vector3(velocityX, Vy, 0);
		
		SoundManager.PlayJump();
		animation.CrossFade(animJump.name);
		
		
	}
	
	void GameOver()
	{
		isGameOver = true;
		
		// Stopping the timer keeps StopShapeShifting from running after the game has ended.
		Timer timer = TimerManager.GetInstance().GetTimer(timerId);
		if(timer != null && !timer.IsStop())
		{
			timer.Stop();
		}
		GameEventManager.UnregisterAll();
	}
	#region 帮助函数
	void SetRunner(Transform target)
	{
		runner = target;
	}
	
	string SideOfCube(UnityEngine.Collision col)
	{
		// Only the first contact point is classified.
		ContactPoint contact = col.contacts[0];
		
		Vector3 worldNormal = contact.normal;
		//Transforms a direction from world space to local space
		Vector3 localNormal = transform.InverseTransformDirection(worldNormal);
		
		// Rounding snaps the local normal to an axis: (0.2, 0.9, 0.1) becomes (0, 1, 0) and is
		// reported as up, while a diagonal (0.7, 0.7, 0) becomes (1, 1, 0) and matches no side.
		Vector3 roundedVector = RoundVector3(localNormal);
		
		return ReturnSide(roundedVector);
	}
	
	Vector3 RoundVector3(Vector3 convertThis)
	{
		float rX = Mathf.Round(convertThis.x);
		float rY = Mathf.Round(convertThis.y);
		float rZ = Mathf.Round(convertThis.z);
		return new Vector3(rX, rY, rZ);
	}
	
	//基于collision.normal的良好方法，Vector3.up,Vector3.down什么的。
	string ReturnSide(Vector3 side)
	{
		// Returns the empty string when the vector is not exactly one axis, and that value matches
		// no branch in OnCollisionEnter.
		string direction = string.Empty;
		if(side == Vector3.down)
		{
			direction = "down";
		}
		else if(side == Vector3.up)
		{
			direction = "up";
		}
		else if(side == Vector3.back)
		{
			direction = "back";
		}
		else if(side == Vector3.forward)
		{
			direction = "front";
		}
		else if(side == Vector3.left)
		{
			direction = "left";
		}
		else if(side == Vector3.right)
		{
			direction = "right";
		}
		
		return direction;
	}
	#endregion	
	
	void OnImpact(Transform other)
	{
		//关闭小动物的碰撞器
		other.collider.enabled = false;

		GameObject effect;
		//碰撞瞬间的特效	
		UnityEngine.Object prefab = Resources.Load("Beasts/pengzhuang");
		effect = (GameObject)Instantiate(prefab);
		// Offsets the effect by this object's collider size: the z size along x and the negative x
		// size along z.
		effect.transform.position = other.position + new Vector3(collider.bounds.size.z, 0, -collider.bounds.size.x);
		prefab = null;
		
		// Moves the creature 10 right and 6 up from where it is and spins it ten full turns about
		// x over one second; then DestroyOther removes it.
		HOTween.To (other, 1f, new TweenParms().Prop("position", new Vector3(10, 6, 0), true).
		                                     	      Prop("rotation", new Vector3(-3600, 0, 0),true).
		                                     	      Ease(EaseType.EaseInOutQuad).OnComplete(DestroyOther,other));
	}
	void DestroyOther(TweenEvent e)
	{
		if(e.parms != null)
		{
			// The transform passed to OnComplete in OnImpact.
			Transform other = (Transform)e.parms[0];
			Destroy(other.gameObject);
		}
	}
}
