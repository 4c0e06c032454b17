/*
 * Plays a timed flying crane form that moves right at a fixed speed and applies its own downward
 * force. Its height is clamped between the spawn height and a ceiling just below the top of the
 * camera view. A single held finger lifts it: a touch gives an upward impulse, holding adds capped
 * lift with gravity off, and lifting the finger pushes it down. Start also attaches a background
 * effect to the camera and sets the timer, camera and platform generator targets. When the timer
 * fires, StopShapeShifting restores the runner and removes the crane three seconds later.
 */
using UnityEngine;

public class FlappyBird : MonoBehaviour {

	public Transform runner;
	public float baseVelocity = 3f;
	public float duration = 5f;
	public float additionalSpeed = 1f;

	private int timerId;
	private bool isGameOver;
	private bool canMove;
	private bool useGravity;
	private bool canFlyUp;
	private GameObject platformManager;
	private GameObject bgSpeedUp;
	private Vector3 originCameraAngle;
	/// <summary>
	/// -1 means no finger is being tracked.
	/// </summary>
	private int stationaryFingerIndex = -1;
	float _gravity;
	private float limitHeightest;
	private float limitLowest;

	public float gravity {
		set;
		get;
	}

	void Start () {
		isGameOver = false;
		canMove = true;
		useGravity = true;
		canFlyUp = true;
		_gravity =  -50f;
		// The spawn height is the floor; FixedUpdate never lets the crane go below it.
		limitLowest = transform.position.y;
		float dist = Camera.main.WorldToViewportPoint (transform.position).z;
		// World y of the view's top edge at the crane's depth, less the collider height and 0.1; a
		// top of 5 with height 0.8 gives 4.1.
		limitHeightest = Camera.main.ViewportToWorldPoint (new Vector3 (1f, 1f, dist)).y;
		limitHeightest -= rigidbody.collider.bounds.size.y + 0.1f;
		Vector3 oldVelocity = rigidbody.velocity;
		rigidbody.velocity += new Vector3 (baseVelocity - oldVelocity.x, 0f, 0f);
		Camera.main.GetComponent<CameraTrack> ().Target = this.transform;

		// self-timer: see StopShapeShifting()
		Timer timer = TimerManager.GetInstance ().CreateTimer (duration, TimerType.Once);
		timerId = timer.timerId;
		timer.Tick+=StopShapeShifting;
		timer.Start ();
		
		// notify platform generator to create certain platforms
		platformManager = GameObject.FindWithTag (TagManager.PlatformManager);
		platformManager.GetComponent<PlatformGenerator> ().SetRunner (this.gameObject);
		Object flyPrefab;
		flyPrefab = Resources.Load("Animations/bgSpeedUp");
		bgSpeedUp = (GameObject)Instantiate(flyPrefab);
		// add BG particle system after this player;
		bgSpeedUp.transform.parent = Camera.main.transform;
		Vector3 cameraPos = Camera.main.transform.position;
		cameraPos.z = transform.position.z;
		bgSpeedUp.transform.position =  cameraPos;
		bgSpeedUp.transform.localEulerAngles = Vector3.zero;
		flyPrefab = null;
		RegisterEventListener ();
		GameEventManager.TriggerSpeedUp (8f);
	}
	
	void Update () {
		if (isGameOver)
						return;
		Runner.distanceTraveled = this.transform.position.x;
		GameData.GoldSum = GameData.GoldValue * GameData.LolipopPerGame + GameData.MonsterValue * GameData.MonsterNum;
	}
	
	void FixedUpdate () {
		if (!isGameOver) {
			if(canMove){
				// Rebuilds the whole velocity, so vertical speed from earlier steps does not carry
				// over while canMove is true.
				Vector3 velocity = Vector3.zero;
				velocity.x = baseVelocity;
				rigidbody.velocity = velocity;
			}

			if(useGravity){
				// Unlike the deer, this force is not scaled by mass.
				rigidbody.AddForce (0, _gravity, 0, ForceMode.Force);
			}
			if(transform.position.y < limitLowest){
				Vector3 pos = transform.position;
				pos.y = limitLowest;
				transform.position = pos;
			}
			else if(transform.position.y > limitHeightest){
				Vector3 pos = transform.position;
				pos.y = limitHeightest;
				transform.position = pos;
				// At the ceiling, held-finger lift is turned off until the crane drops below the
				// limit again.
				canFlyUp = false;
			}
			else if(transform.position.y < limitHeightest){
				canFlyUp = true;
			}
		}
	}

	void OnCollisionEnter(Collision other) {
		 // hit on up or side
		string side = SideOfCube (other);
		// Ground is checked by tag, and only a back-side hit stops movement, until OnCollisionExit
		// restores it.
		if (other.collider.tag == TagManager.Ground) {
			if(side == "back") {
				canMove = false;
				rigidbody.velocity = Vector3.zero;
			}
		}
		else{
			// Every non-ground contact is destroyed as an enemy, whatever the side.
			Destroy(other.gameObject);
			// spawn particle: explosion
			Transform baozha = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("baozha");
			baozha.position = other.collider.bounds.center + new Vector3 (0, 0.1f, -other.collider.bounds.size.x * 0.5f);
			other.collider.enabled = false;
			
			SoundManager.PlayCraneCollisionSound();
			GameData.MonsterNum++;
		}
	}

	void OnCollisionExit(Collision other) {
		if (other.collider.tag == TagManager.Ground) {
			canMove = true;
		}
	}

	private void StopShapeShifting () {
		GameEventManager.TriggerStopShapeShifting ("crane");
		GameEventManager.TriggerSlowDown (12f);
		// Read before deactivating, then used to place the runner 0.5 units higher.
		Vector3 lastPosition = this.transform.position;
		this.gameObject.SetActive(false);
		runner.gameObject.SetActive (true);
		runner.position = lastPosition + new Vector3(0f, 0.5f, 0f);
		runner.GetComponent<Runner> ().SubState (RunnerState.Crane);
		runner.rigidbody.isKinematic = false;
		// reset platform's observer.
		platformManager.GetComponent<PlatformGenerator> ().SetRunner (runner.gameObject);
		Camera.main.GetComponent<CameraTrack> ().Target = runner;
		// add additional dust above the ground when character acts into general status
		Object dusPrefab;
		dusPrefab = Resources.Load("Beasts/effect_disappear");
		GameObject dusInstance = (GameObject)Instantiate(dusPrefab);
		dusInstance.transform.parent = runner;
		dusInstance.transform.localPosition = new Vector3 (0.1f, 0.1f, 0f);
		dusInstance.transform.localEulerAngles = new Vector3 (0f, 270f, 0f);
		dusPrefab = null;
		StopFlyParticles ();
		// Removal is delayed 3 seconds instead of happening at once.
		Destroy (this.gameObject, 3);
	}

	void RegisterEventListener () {
		GameEventManager.GameOver += GameOver;
	}

	void GameOver () {
		isGameOver = true;
		//kill all timers
		Timer timer = TimerManager.GetInstance ().GetTimer (timerId);
		if (timer != null && ! timer.IsStop ()) {
			timer.Stop ();
		}
		StopFlyParticles ();
		// unregister all events
		GameEventManager.UnregisterAll ();
	}

	string SideOfCube(Collision col) {
		ContactPoint hit = col.contacts [0];
		Vector3 worldDir = hit.normal;
		Vector3 localDir = this.transform.InverseTransformDirection (worldDir);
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

	void SetRunner (Transform target) {
		runner = target;
	}

	void StopFlyParticles ()
	{
		// Null check and reset make repeat calls, from both StopShapeShifting and GameOver, do
		// nothing.
		if (bgSpeedUp != null) {
			Destroy (bgSpeedUp);
			bgSpeedUp = null;
		}
	}

	void OnFingerMove (FingerMotionEvent e)
	{
		if(isGameOver)
			return;
		HandleFlappyBirdGestures (e);
	}

	void OnFingerStationary (FingerMotionEvent e)
	{
		// Stationary touches go through the same handling as moving ones.
		OnFingerMove (e);
	}

	private void HandleFlappyBirdGestures (FingerMotionEvent e) {
		if (e.Phase == FingerMotionPhase.Started) {
			// While a finger is held, touches from other fingers are ignored.
			if (stationaryFingerIndex != -1) {
				return;
			}
			stationaryFingerIndex = e.Finger.Index;
			rigidbody.AddForce(0f, 50f, 0f, ForceMode.Impulse);
			
		}
		else if (e.Phase == FingerMotionPhase.Updated) {
			if(e.Finger.Index != stationaryFingerIndex)
				return;
			// Downward speed is cancelled first, so lift starts from hovering.
			if (rigidbody.velocity.y < 0f) {
				Vector3 velocity = rigidbody.velocity;
				velocity.y = 0f;
				rigidbody.velocity = velocity;
			}
			// change & limit vertical velocity
			if(canFlyUp)
				rigidbody.AddForce (0f, 70f, 0f, ForceMode.Force);
			// Upward speed is capped at 0.9.
			if(rigidbody.velocity.y > 0.9f){
				Vector3 velocity = rigidbody.velocity;
				velocity.y = 0.9f;
				rigidbody.velocity = velocity;
			}
			// Gravity stays off until the tracked finger lifts.
			useGravity = false;
		}
		//move away from touch-panel
		else if (e.Phase == FingerMotionPhase.Ended ) {
			if(e.Finger.Index != stationaryFingerIndex)
				return;
			// Pushes the crane down, then frees the slot for the next touch.
			rigidbody.AddForce (0f, -20f, 0f, ForceMode.Impulse);
			stationaryFingerIndex = -1;
			useGravity = true;
		}
	}
}
