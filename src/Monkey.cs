/*
 * Drives the monkey form of the runner, built on the same scheme as IronTiger. For duration
 * seconds it is the camera's target and the platform generator's runner; then a one-shot timer
 * calls StopShapeShifting to hand both back, reactivate the runner and destroy this object.
 * FixedUpdate holds x velocity at baseVelocity and adds its own gravity force. Update jumps on a
 * pending tap, ends the game on a fall below gameOverY and updates the shared totals, and
 * collisions are sorted by the rounded local contact normal. There are no footstep shakes, and the
 * jump clip speed comes from the jumpUpAnimDuration field.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Monkey : MonoBehaviour
{
	public float Vy = 3f;
	public float baseVelocity = 1f; 
	public Transform runner; 
	public float duration = 5f;
	public float gravityFactor = 1f;
	public float gameOverY = -0.5f;
	public float additionalSpeed = 0.5f;
	public int groundLayer = 1 << 8;

	public float runAnimSpeed = 1f;
	/// <summary>
	/// Divisor for the jump clip speed: with Vy 3, gravityAcceleration -9.8 and 0.27 the speed is
	/// about 1.13.
	/// </summary>
	public float jumpUpAnimDuration = 0.27f;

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
			
		animRun.wrapMode = WrapMode.Loop;
		animJump.wrapMode = WrapMode.ClampForever;
			
		animRun.speed = runAnimSpeed;
			
		animJump.speed = Mathf.Abs(Vy / gravityAcceleration)/jumpUpAnimDuration;
			
		canMove = true;
		tapEnded = false;
		canTap = true;
		isGameOver = false;
		isJumping = false;
		


		// Adding the difference sets x to baseVelocity and keeps y and z.
		rigidbody.velocity += new Vector3(baseVelocity - rigidbody.velocity.x, 0, 0);
		
		Camera.main.GetComponent<CameraTrack>().Target = transform;
		
		Timer timer = TimerManager.GetInstance().CreateTimer(duration, TimerType.Once, -1);
		timerId = timer.timerId;
		// GameOver stops this timer by its id, so the form only ends through the timer while the
		// game runs.
		timer.Tick += StopShapeShifting;
		timer.Start();
		
		platformManager = GameObject.FindWithTag(TagManager.PlatformManager);
		platformManager.GetComponent<PlatformGenerator>().SetRunner(gameObject);
		
		// Seeds the shared position so the first Update adds no distance.
		Runner.distanceTraveled = transform.position.x;
		
		GameEventManager.GameOver += GameOver;
		
		GameEventManager.TriggerSpeedUp(8);
	}
	
	void Update () 
	{
		if(isGameOver) return;
		if(transform.position.y < gameOverY)
		{
			GameEventManager.TriggerGameOver();
		}
		// While the camera cannot move, the tap stays pending and turns into a jump once it can.
		if(canTap && tapEnded && Camera.main.GetComponent<CameraTrack>().CanMove)
		{
			tapEnded = false;
			Jump();
		}
		
		if(rigidbody.velocity.y <-0.1f && frontCollider != null)
		{
			// Falling with a blocked front restores the layer collision that Jump may have
			// switched off.
			ResetCollision();
		}
		
		// Adds only the x moved since the last frame.
		GameData.distancePerGame += transform.position.x - Runner.distanceTraveled;
		Runner.distanceTraveled = transform.position.x;
		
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
		// The acceleration is gravityAcceleration times gravityFactor whatever the mass, and it is
		// applied even after game over.
		gravity = gravityAcceleration * rigidbody.mass * gravityFactor;
		rigidbody.AddForce(0, gravity, 0);
	}



	void OnCollisionEnter(Collision other)
	{
		if(isGameOver)
			return;
		string side = SideOfCube(other);
		// Any contact from below ends the jump, which lets the next one start.
		if(side == "up" && isJumping)
		{
			isJumping = false;
		}
		if(other.collider.CompareTag(TagManager.Ground))// touch ground
		{
			if(side == "back")
			{
				// Blocked from the front: stays stopped until an upward ground contact sets
				// canMove again.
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
			//碰撞到障碍物
			if( side == "up")		//踩死小动物
			{
				// Destroy takes effect at the end of the frame, so the bounds below are still
				// readable.
				Destroy(other.gameObject);
				Transform baozha = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("baozha");
				baozha.position = other.collider.bounds.center + new Vector3(0, 0.1f, -other.collider.bounds.size.x*0.5f);
				other.collider.enabled = false;
				SoundManager.PlayExposionSound();

				GameData.MonsterNum++;
			}
			else
			{
				OnImpact(other.transform);
				SoundManager.PlayTigerImpactSound();

				GameData.MonsterNum++;
			}
			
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
			// The fraction of curExtraGem is dropped: 1.7 gives 2 candies per pickup.
			int quantity = 1 + (int)(pet.curExtraGem);
			GameData.LolipopPerGame += quantity;
			GameData.GemPerGame ++ ;
		}
	}
	
	#region 触控函数
	void OnFingerDown(FingerDownEvent e)
	{
		// Only records the tap for Update.
		tapEnded = true;
	}

	bool OnThePlatform(float distance = 10f)
	{
		Vector3 dir = transform.TransformDirection(Vector3.down);
		// Downward raycast from the collider's centre against groundLayer only.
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
			// Layer ignoring is global, so restoring it affects every object on both layers.
			frontCollider = null;
		}
	}
	
	void StopShapeShifting()
	{
		// Slow-down is raised before the stop event, and only the Monkey state is removed from the
		// runner below.
		GameEventManager.TriggerSlowDown(10);
		
		GameEventManager.TriggerStopShapeShifting("monkey");
		gameObject.SetActive(false);
		runner.gameObject.SetActive(true);
		Vector3 lastPosition = transform.position;
		// The runner reappears 0.5 above where this form ended.
		runner.position = lastPosition + new Vector3(0, 0.5f, 0);	
		runner.GetComponent<Runner>().SubState(RunnerState.Monkey);
		runner.rigidbody.isKinematic = false;
	

		
		platformManager.GetComponent<PlatformGenerator>().SetRunner(runner.gameObject);
		
		Camera.main.GetComponent<CameraTrack>().Target = runner;
		//Runner的粒子效果挪过来显示   变身完成了特效
		UnityEngine.Object prefab = Resources.Load("Beasts/effect_disappear");
		GameObject effect = (GameObject)Instantiate(prefab);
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
		
		isJumping = true;	
		
		// if the collider in front of his body is terrain 
		// ignore the collider when he is on top of a platform
		if (frontCollider!=null && frontCollider.collider!=null && frontCollider.collider.CompareTag(TagManager.Ground)&& OnThePlatform())
		{
			// Ignores collisions with the blocking ground's layer while on a platform so the jump
			// clears it; ResetCollision undoes this while falling.
			Physics.IgnoreLayerCollision(gameObject.layer, frontCollider.gameObject.layer, true);
		}
		
		float velocityX = baseVelocity;
		rigidbody.velocity = new Vector3(velocityX, Vy, 0);
		
		SoundManager.PlayJump();
		// Play starts the jump clip at once, with no cross-fade.
		animation.Play(animJump.name);
	}

	#endregion
	
	#region 游戏过程中函数
	void GameOver()
	{
		isGameOver = true;
		
		Timer timer = TimerManager.GetInstance().GetTimer(timerId);
		if(timer != null && !timer.IsStop())
		{
			// Stopping the timer keeps StopShapeShifting from running after the game has ended.
			timer.Stop();
		}
		GameEventManager.UnregisterAll();
	}
	#endregion
	
	#region 帮助函数
	void SetRunner(Transform target)
	{
		runner = target;
	}
	
	string SideOfCube(UnityEngine.Collision col)
	{
		// Only the first contact point decides the side.
		ContactPoint contact = col.contacts[0];
		
		Vector3 worldNormal = contact.normal;
		//Transforms a direction from world space to local space
		Vector3 localNormal = transform.InverseTransformDirection(worldNormal);
		
		// Snaps each axis to the nearest whole number: (0.2, -0.9, 0) becomes (0, -1, 0), which is
		// reported as down.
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
		// Anything but an exact axis returns the empty string.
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
	
	#region 撞击处理
	void OnImpact(Transform other)
	{
		//碰撞瞬间的特效	

		GameObject effect;

		UnityEngine.Object prefab = Resources.Load("Beasts/pengzhuang");
		effect = (GameObject)Instantiate(prefab);
		// Reads the creature's bounds before its collider is disabled below, since a disabled
		// collider reports empty bounds; the effect sits half this object's height up and half its
		// x width toward positive z.
		effect.transform.position = other.collider.bounds.center + new Vector3(0, collider.bounds.size.y/2, collider.bounds.size.x/2);
		//关闭小动物的碰撞器
		other.collider.enabled = false;
		prefab = null;
		
		// Relative tween of 10 right, 6 up and ten turns about x in one second; then DestroyOther
		// removes the creature.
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
	#endregion	
}
