/*
 * Plays a timed deer form of the player that runs right at a fixed horizontal speed, jumps on tap
 * and applies its own gravity force. Start sets up the animations, camera target, one-shot timer,
 * platform generator and game-over listener. Update checks for falling out, taps and distance,
 * while FixedUpdate keeps the horizontal speed and gravity. The collision handlers sort contacts
 * by side: landing on ground resumes running, and hitting a ground face from behind stores it in
 * frontCollider, which Jump and ResetCollision use to turn that layer pair's collisions off and
 * back on. When the timer fires, StopShapeShifting hands control back to the runner and destroys
 * the deer.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class Deer : MonoBehaviour {

	public Transform runner;
	public float Vy = 3f;
	public float baseVelocity = 1f;
	public float duration = 5f;
	public float gravityFactor = 1f;
	public float gameOverY = -0.5f;
	public float additionalSpeed = 0.5f;
	/// <summary>
	/// Layer mask for OnThePlatform's raycast; the default selects only layer 8.
	/// </summary>
	public int groundLayer = 1 << 8;
	public float runAnimSpeed = 1f;
	public float jumpUpAnimDuration = 0.27f;

	private float gravityAcceleration = -9.8f;
	private AnimationState animRun;
	private AnimationState animJump;
	private AnimationState animHit;
	private bool tapEnded;
	private bool canTap;
	private float gravity;
	private int curJumpCount;
	private bool isJumping;
	private Collision frontCollider;
	private bool canMove;
	private bool isGameOver;
	private int timerId;
	private GameObject platformManager;

	void Start () {
		// init animation
		animRun = animation["run"];
		animJump = animation["jump up"];
		animRun.wrapMode = WrapMode.Loop;
		animJump.wrapMode = WrapMode.Once;
		animRun.speed = runAnimSpeed;
		// Ratio of the time to reach the jump's apex to jumpUpAnimDuration; with the defaults 3 /
		// 9.8 ≈ 0.306 s, and 0.306 / 0.27 ≈ 1.13.
		animJump.speed = Mathf.Abs (Vy / gravityAcceleration) / jumpUpAnimDuration;

		canMove = true;
		tapEnded = false;
		canTap = true;
		isGameOver = false;
		isJumping = false;
		// Adds only the difference needed to set x to baseVelocity and keeps y and z; e.g. vx 0.2
		// gets +0.8, giving 1.
		rigidbody.velocity += new Vector3 (baseVelocity - rigidbody.velocity.x, 0f, 0f);
		Camera.main.GetComponent<CameraTrack> ().Target = this.transform;

		// self-timer: see StopShapeShifting()
		Timer timer = TimerManager.GetInstance ().CreateTimer (duration, TimerType.Once);
		// Kept so GameOver can find and stop this timer before it calls StopShapeShifting.
		timerId = timer.timerId;
		timer.Tick+=StopShapeShifting;
		timer.Start ();

		GameEventManager.TriggerSpeedUp (8f);

		// notify platform generator to create certain platforms
		platformManager = GameObject.FindWithTag (TagManager.PlatformManager);
		platformManager.GetComponent<PlatformGenerator> ().SetRunner (this.gameObject);
		GameEventManager.GameOver += GameOver;
		// Seeds the shared distance marker so the first delta in Update counts only movement since
		// the deer appeared.
		Runner.distanceTraveled = this.transform.position.x;
	}

	void Update () {
		if (isGameOver)
						return;
		// Triggers the game-over event, whose handler sets isGameOver so later frames return
		// early.
		if (this.transform.position.y < gameOverY) {
			GameEventManager.TriggerGameOver ();
		}
		// for touching the screen
		if (canTap && tapEnded && Camera.main.GetComponent<CameraTrack> ().CanMove) {
			tapEnded = false;
						
			Jump ();
		}
		// for resetting collision between deer and front ground
		if (rigidbody.velocity.y < -0.1f && frontCollider != null) {
			ResetCollision ();
		}
		// Adds this frame's x progress to the per-game total, then moves the marker forward so
		// each distance is counted once.
		GameData.distancePerGame += this.transform.position.x - Runner.distanceTraveled;
		Runner.distanceTraveled = this.transform.position.x;

		GameData.GoldSum = GameData.GoldValue * GameData.LolipopPerGame + GameData.MonsterValue * GameData.MonsterNum;
	}
	
	void FixedUpdate () {
		if (!isGameOver && canMove) {
			Vector3 tempVelocity = rigidbody.velocity;
			tempVelocity.x = baseVelocity;
			rigidbody.velocity = tempVelocity;

		}
		// Scaling by mass gives a constant extra acceleration of gravityAcceleration ×
		// gravityFactor; mass 2 and factor 1 gives a force of -19.6, still -9.8 per second
		// squared.
		gravity = gravityAcceleration * rigidbody.mass * gravityFactor;
		rigidbody.AddForce (0, gravity, 0, ForceMode.Force);

    }

    void OnCollisionEnter(Collision other) {
		if (isGameOver)
			return;
		 // hit on up or side
		string side = SideOfCube (other);
		// The code treats an "up" contact as a landing, and only here is isJumping cleared,
		// allowing the next jump.
		if (side == "up"&&isJumping)
				{
				isJumping = false;
				}
         if (other.collider.CompareTag(TagManager.Ground)){
			// Contact on ground from behind halts the deer and stores the collision for Jump's
			// pass-through.
			if(side == "back") {
            canMove = false;
			frontCollider = other;
			rigidbody.velocity = Vector3.zero;
			}
			else if(side == "up" && !isGameOver){
				canMove = true;
				animation.CrossFade(animRun.name);
			}
        }
    	else if(!other.collider.CompareTag(TagManager.Untagged)){
			if(side == "up") {
            	Destroy(other.gameObject);
				// spawn particle: explosion
				Transform baozha = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("baozha");
        		baozha.position = other.collider.bounds.center + new Vector3 (0, 0.1f, -other.collider.bounds.size.x * 0.5f);
				// Turned off so the collider gets no further contacts before Destroy takes effect.
				other.collider.enabled = false;
				
				SoundManager.PlayExposionSound();
            	GameData.MonsterNum++;
			}
			else{
				
				GameData.MonsterNum++;
				OnImpact(other.transform);
				SoundManager.PlayTigerImpactSound();
			}
        }
    }

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag(TagManager.CandyYellow) 
			|| other.CompareTag(TagManager.CandyOrange) 
			|| other.CompareTag(TagManager.CandyRed) 
			|| other.CompareTag(TagManager.CandyBlue) 
			|| other.CompareTag(TagManager.CandyGreen)
			|| other.CompareTag(TagManager.CandyPink) 
			|| other.CompareTag(TagManager.CandyPurple)) {

            // destory other
            other.gameObject.SetActive(false);
            // spawn particle: xingxing
            Transform xingxing = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("xingxing");
            xingxing.position = this.transform.position;
			xingxing.localEulerAngles = new Vector3(0, 180, 0);
			PetAttribute pet=PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
			// Extra gems are truncated; curExtraGem 1.7 gives 1 + 1 = 2 lollipops.
			int quantity = 1 + (int)(pet.curExtraGem);
			GameData.LolipopPerGame += quantity;
            GameData.GemPerGame++;
        }
    }
	
	private void OnFingerDown(FingerDownEvent e) {
		tapEnded = true;
	}
	
	private bool OnThePlatform(float distance = 10f) {
		Vector3 dir = transform.TransformDirection(Vector3.down);
		// Casts down from the collider centre, 10 units by default, hitting only groundLayer.
		if(Physics.Raycast(collider.bounds.center, dir, distance, groundLayer)) {
			return true;
		}
		return false;
	}

	private void ResetCollision () {
		// Acts only while the layer pair is ignored, then clears frontCollider so this runs once
		// per pass.
		if (frontCollider!=null&&frontCollider.collider != null &&
						Physics.GetIgnoreLayerCollision(gameObject.layer,frontCollider.gameObject.layer)) {
			Physics.IgnoreLayerCollision(gameObject.layer,frontCollider.gameObject.layer, false);
			frontCollider = null;
		}
	}

	private void StopShapeShifting () {
		GameEventManager.TriggerStopShapeShifting ("deer");
		this.gameObject.SetActive(false);
		runner.gameObject.SetActive (true);
		Vector3 lastPosition = this.transform.position;
		// The runner appears 0.5 units above the deer's last position.
		runner.position = lastPosition + new Vector3(0f, 0.5f, 0f);
		runner.GetComponent<Runner> ().SubState (RunnerState.Deer);
		runner.rigidbody.isKinematic = false;
		// reset platform's observer.
		platformManager.GetComponent<PlatformGenerator> ().SetRunner (runner.gameObject);
		GameEventManager.TriggerSlowDown (10f);
		Camera.main.GetComponent<CameraTrack> ().Target = runner;

		Object dusPrefab;
		dusPrefab = Resources.Load("Beasts/effect_disappear");
		GameObject dusInstance = (GameObject)Instantiate(dusPrefab);
		dusInstance.transform.parent = runner;
		dusInstance.transform.localPosition = new Vector3 (0.1f, 0.1f, 0f);
		dusInstance.transform.localEulerAngles = new Vector3 (0f, 270f, 0f);
		dusPrefab = null;
		// Runs last, after the runner, platform generator and camera have been switched over.
		Destroy(this.gameObject);
	}
	
	
	private void Jump() {
		if (isJumping)
						return;
		isJumping = true;

		// Only when blocked by ground in front and standing on ground does the jump turn off
		// collisions between the two layers as a whole, so the deer can rise through the front
		// block.
		if (frontCollider != null && frontCollider.collider != null 
		    && frontCollider.collider.CompareTag (TagManager.Ground) && OnThePlatform()) {
				Physics.IgnoreLayerCollision (gameObject.layer, frontCollider.gameObject.layer);
		}
		float shootVelocity = baseVelocity;
		// Replaces the full velocity, keeping the run speed and setting upward speed to Vy.
		rigidbody.velocity = new Vector3 (shootVelocity, Vy, 0);
		SoundManager.PlayJump ();
	}

	void GameOver () {
		isGameOver = true;
		//kill all timers
		Timer timer = TimerManager.GetInstance ().GetTimer (timerId);
		if (timer != null && ! timer.IsStop ()) {
			timer.Stop ();
		}
		// unregister all events
		GameEventManager.UnregisterAll ();
	}

	void SetRunner (Transform target) {
		runner = target;
	}

	#region 
	string SideOfCube(Collision col) {
		// Only the first contact point is used.
		ContactPoint hit = col.contacts [0];
		Vector3 worldDir = hit.normal;
		Vector3 localDir = this.transform.InverseTransformDirection (worldDir);
		// Rounding snaps the normal to an axis; (0.3, 0.95, 0) becomes (0, 1, 0), "up", but (0.7,
		// 0.7, 0) becomes (1, 1, 0) and matches no side.
		Vector3 roundedLocalDir = RoundVector3 (localDir);
		
		return ReturnSide (roundedLocalDir);
	}
	
	Vector3 RoundVector3(Vector3 convertThis) {
		float newX = Mathf.Round (convertThis.x);
		float newY = Mathf.Round (convertThis.y);
		float newZ = Mathf.Round (convertThis.z);
		return new Vector3 (newX, newY, newZ);
	}
	
	string ReturnSide(Vector3 side) {
		// Returned unchanged when the rounded vector is not an exact unit axis.
		string direction = string.Empty;
				
		if (side == Vector3.down) {
			direction = "down";
		}
		else if (side == Vector3.up) {
			direction = "up";
		}
		else if (side == Vector3.back) {
			direction = "back";
		}
		else if (side == Vector3.forward) {
			direction = "front";
		}
		else if (side == Vector3.left) {
			direction = "left";
		}
		else if (side == Vector3.right) {
			direction = "right";
		}
		return direction;
	}
	#endregion

	private void OnImpact(Transform other) {
		Object pengzhuangPrefab;
		pengzhuangPrefab = Resources.Load("Beasts/pengzhuang");
		GameObject pengzhuangInstance = (GameObject)Instantiate(pengzhuangPrefab);
		// Spawns the impact effect at the enemy's centre, offset by half of the deer's own
		// collider height and width.
		pengzhuangInstance.transform.position = other.collider.bounds.center + new Vector3(0f, collider.bounds.size.y/2f, collider.bounds.size.x/2f);
		other.collider.enabled = false;
		pengzhuangPrefab = null;
		// Over one second, moves the enemy by (10, 6, 0) and spins it -3600 degrees on x relative
		// to its start, then passes it to DestroyOther.
		HOTween.To(other, 1f, new TweenParms()
		           .Prop("position", new Vector3(10f, 6f, 0), true)
		           .Prop("rotation", new Vector3(-3600, 0, 0), true)
		           .Ease(EaseType.EaseInOutQuad)
		           .OnComplete(DestroyOther, new object[]{other}));
	}

	private void DestroyOther(TweenEvent e) {
		if (e.parms != null) {
			// The enemy transform comes back as the first tween parameter.
			Transform other = (Transform)e.parms[0];
			Destroy(other.gameObject);
		}
	}
}
