/*
 * Plays the bear form of the runner: it moves right at a fixed speed, jumps when the screen is
 * tapped, and turns back into the runner when a one-shot timer fires. Start sets up the
 * animations, the starting velocity, the camera target, the timer, the game-over handler and the
 * platform generator. FixedUpdate holds the x speed and adds extra gravity. Each collision is
 * sorted by the side of the bear it touched. A hit from the back by an obstacle calls Hurt and
 * ends the game. Landing on top after a jump runs HitFloor, which turns on a hit box and holds the
 * bear still while the landing clip plays.
 */
using UnityEngine;
using System.Collections;

public class Bear : MonoBehaviour
{
	// our main jump force - vertical only
	public float Vy = 3.0f;

	// setting forrward bias to base velocity
	public float baseVelocity = 0.8f;
	/// <summary>
	/// Seconds until the one-shot timer calls StopShapeShifting.
	/// </summary>
	public  float duration = 5f;
	/// <summary>
	/// Scales the extra downward force added in FixedUpdate; with mass 2 and factor 1 that force is
	/// -19.6.
	/// </summary>
	public float gravityFactor = 1f;

	public Transform runner;

	private AnimationState animRun;
	private AnimationState animJump;
	private AnimationState animHit;
	private AnimationState animDie;

	/// <summary>
	/// Set by OnFingerDown and cleared in Update, so one tap leads to at most one Jump call.
	/// </summary>
	private bool tapEnded = false;
	private bool canTap = true;
	private float gravity;
	private int curJumpCount = 0;
	private bool isJumping = false;
	/// <summary>
	/// Set when the bear is blocked by ground on its back side; Jump uses it to switch off
	/// collision with that layer, and ResetCollision switches it back on.
	/// </summary>
	private Collision frontCollider = null;
	private bool canMove = true;
	private bool isGameOver = false;
    /// <summary>
    /// Id of the timer made in Start; GameOver uses it to find that timer and stop it.
    /// </summary>
    private int timerId;

    public float gameOverY = -0.5f;
    private GameObject platformManager;

    public float additionalSpeed = 0.5f;

	void Start()
	{
		animRun = animation["run"];
		animJump = animation["jump up"];
		animHit = animation["jump down"];
		animDie = animation["die"];
		animRun.wrapMode = WrapMode.Loop;
		animJump.wrapMode = WrapMode.Once;
		animHit.wrapMode = WrapMode.Once;
		animDie.wrapMode = WrapMode.Once;

		animHit.speed = 2f;

		canMove = true;
		tapEnded = false;
		canTap = true;
		isGameOver = false;
		isJumping = false;

        // Adds the difference so x becomes exactly baseVelocity while y and z stay as they are;
        // for example, x 2 with base 0.8 adds -1.2.
        rigidbody.velocity += new Vector3(baseVelocity - rigidbody.velocity.x, 0, 0);

		Camera.main.GetComponent<CameraTrack>().Target = transform;

        Timer timer = TimerManager.GetInstance().CreateTimer(duration, TimerType.Once);
        timerId = timer.timerId;
        timer.Tick += StopShapeShifting;
        timer.Start();
        // GameOver later removes this subscription through UnregisterAll.
        GameEventManager.GameOver += GameOver;

        platformManager = GameObject.FindWithTag(TagManager.PlatformManager);
        platformManager.GetComponent<PlatformGenerator>().SetRunner(gameObject);

		GameEventManager.TriggerSpeedUp(8.0f);
	}

    private float gravityAcceleration = -9.8f;

    void Update()
    {
	    if (isGameOver)
	    {
		    return;
	    }
		// Falling below gameOverY ends the game; once GameOver has set isGameOver, the early
		// return above skips all of these checks.
		if (this.transform.position.y < gameOverY)
	    {
		    GameEventManager.TriggerGameOver();
	    }
	    // A tap makes the bear jump only while the camera tracker allows movement.
	    if (canTap && tapEnded && Camera.main.GetComponent<CameraTrack>().CanMove)
	    {
		    tapEnded = false;
		    Jump();
	    }

	    // Once the bear falls faster than 0.1, ResetCollision turns back on the collision that
	    // Jump switched off.
	    if (rigidbody.velocity.y < -0.1f && frontCollider != null)
	    {
		    ResetCollision();
	    }

        Runner.distanceTraveled = this.transform.position.x;
    }

	void FixedUpdate()
	{
		if (!isGameOver && canMove)
		{
			Vector3 velocity = rigidbody.velocity;
			// Replaces x on every physics step, so the horizontal speed stays constant unless
			// canMove is false, which happens when the bear is blocked or landing.
			velocity.x = baseVelocity;
			rigidbody.velocity = velocity;
		}

		// Worked out on every step, so changes to mass or gravityFactor take effect at once.
		gravity = gravityAcceleration * rigidbody.mass * gravityFactor;
		rigidbody.AddForce(0, gravity, 0, ForceMode.Force);
	}

    private GameObject hitBox = null;
	void OnCollisionEnter (Collision col)
	{
		if (isGameOver)
		{
			return;
		}

		string direction = SideOfCube(col);
		// A landing on top clears isJumping, which allows the next jump, and starts the landing
		// sequence.
		if (direction == "up" && isJumping)
		{
			isJumping = false;
            StartCoroutine(HitFloor());
			return;
		}
		if (col.collider.CompareTag(TagManager.Ground))
		{
			// Blocked by ground on the back side: the bear stops and remembers the collision so
			// Jump can pass through it.
			if (direction == "back")
			{
				canMove = false;
				frontCollider = col;
				rigidbody.velocity = Vector3.zero;
			}
			else if (direction == "up" && !isGameOver)
			{
				animation.CrossFade(animRun.name);
			}
		}
		else if (col.collider.CompareTag(TagManager.RoadBlock))
		{
			if (direction == "back")
			{
				Hurt(col);
			}
		}
		else if (col.collider.CompareTag(TagManager.Car))
		{
			if (direction == "back")
			{
				Hurt(col);
			}
		}
		else if (col.collider.CompareTag(TagManager.OilTank))
		{
			// An oil tank hurts the bear from any side, unlike the other obstacles.
			Hurt(col);
		}
		else if (col.collider.CompareTag(TagManager.FlyMonkey))
		{
			if (direction == "back" || direction == "up" || direction == "down")
			{
				Hurt(col);
			}
		}
		else if (col.collider.CompareTag(TagManager.Monster))
		{
			if (direction == "back")
			{
				Hurt(col);
			}
		}
	}

	void OnFingerDown(FingerDownEvent e)
	{
		tapEnded = true;
	}

	private IEnumerator HitFloor()
	{
		// The hit box is loaded from Resources on the first landing and reused after that.
		if (hitBox == null)
		{
			Object prefab = Resources.Load("ColliderBox/BearHitBox");
			hitBox = (GameObject)Object.Instantiate(prefab);
		}
		else
		{
			hitBox.SetActive(true);
		}

		canMove = false;
		rigidbody.velocity = Vector3.zero;
		SoundManager.PlayHitFloorFx();
		animation.Play(animHit.name);
		// Waits for the real playback time, which is the clip length divided by its speed; a 1 s
		// clip at speed 2 waits 0.5 s.
		yield return new WaitForSeconds(animHit.length / animHit.speed);
		canMove = true;

		if (!isGameOver)
		{
            animation.CrossFade(animRun.name);
		}

        // The hit box stays active only for this landing wait.
        hitBox.SetActive(false);
    }

	/// <summary>
	/// Uses the first contact only; its normal is put into local space and rounded on each axis,
	/// then named. A diagonal normal such as (0.6, 0.6, 0) rounds to (1, 1, 0), which matches no
	/// side, so the result is an empty string and no branch in OnCollisionEnter acts on it.
	/// </summary>
	string SideOfCube(Collision col)
	{
		// The first contact point only - should be enough
		ContactPoint contact = col.contacts[0];

		// normal at the point of the contact
		Vector3 norm = contact.normal;

		// put the normal into the local space of our object
		Vector3 localNorm = transform.InverseTransformDirection(norm);

		// make a clean Vector3
		Vector3 roundedNorm = RoundVector3(localNorm);

		// return the appropriate side based on Vector3 comparisons
		return ReturnSide(roundedNorm);
	}

	// Vector3 Rounder
	Vector3 RoundVector3(Vector3 convertThis)
	{
		// vars for the shortened float values		
		float tempX;
		float tempY;
		float tempZ;
		
		// round to nearest int (will be 1f or -1f on the axis needed)
		tempX = Mathf.Round(convertThis.x);
		// Each component is rounded on its own; for example, (0.2, -0.9, 0.1) becomes (0, -1, 0).
		tempY = Mathf.Round(convertThis.y);
		tempZ = Mathf.Round(convertThis.z);
		
		// update the vector3
		Vector3 cleanVector = new Vector3(tempX, tempY, tempZ);
		
		// return it
		return cleanVector;
	}

	// This function returns a string of the side the player is standing on
	string ReturnSide(Vector3 side)
	{
		// Stays empty when the vector is not one of the six unit axes.
		string newSide = string.Empty;
		if (side == Vector3.down)
		{
			newSide = "down";
		}
		else if (side == Vector3.up)
		{
			newSide = "up";
		}
		else if (side == Vector3.back)
		{
			newSide = "back";
		}
		else if (side == Vector3.forward)
		{
			newSide = "front";
		}	
		else if (side == Vector3.left)
		{
			newSide = "left";
		}
		else if (side == Vector3.right)
		{
			newSide = "right";
		}		
		return newSide;
	}

	void Hurt(Collision other)
	{
		Camera.main.GetComponent<PeriodicShake>().PlayShakeVertically();
		rigidbody.velocity = Vector3.zero;
		// The |= adds the x freeze and keeps any constraints already set.
		rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
		animation.CrossFade(animDie.name, 0.1f);
		GameEventManager.TriggerGameOver();
	}

	void Jump ()
	{
		// Only one jump is allowed until a landing on top clears isJumping.
		if (isJumping)
		{
			return;
		}
		isJumping = true;

		// When blocked by ground with a ground-layer surface within 10 units below, collisions
		// between the bear's layer and the blocker's layer are switched off so the jump passes
		// through; ResetCollision switches them back on.
		if (frontCollider != null && frontCollider.collider != null && frontCollider.collider.CompareTag(TagManager.Ground))
		{
		    bool bOnThePlatform = OnThePlatform(10f);
            if (bOnThePlatform)
		    {
		        Physics.IgnoreLayerCollision(gameObject.layer, frontCollider.gameObject.layer, true);
		    }
		}

        float velocityX = baseVelocity;        
        // Sets the whole velocity, for example (0.8, 3, 0), so any earlier fall speed is dropped.
        rigidbody.velocity = new Vector3(velocityX, Vy, 0);
		SoundManager.PlayJump();
		animation.CrossFade(animJump.name);
	}

	void GameOver()
	{
		isGameOver = true;
        Timer timer = TimerManager.GetInstance().GetTimer(timerId);
        if (timer != null && !timer.IsStop())
        {
            timer.Stop();
        }
		// Removes every game event subscription, including the one made in Start.
		GameEventManager.UnregisterAll();
	}

    void SetRunner(Transform target)
    {
        runner = target;
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the rest of this method can still read
    /// transform and hitBox.
    /// </summary>
    void StopShapeShifting() {
        GameEventManager.TriggerStopShapeShifting("bear");
        Destroy(gameObject);

        runner.gameObject.SetActive(true);
        var lastPosition = transform.position;
        // Places the runner 0.5 above the bear's last position.
        runner.position = lastPosition + new Vector3(0, 0.5f, 0);
	    runner.GetComponent<Runner>().SubState(RunnerState.Bear);
        platformManager.GetComponent<PlatformGenerator>().SetRunner(runner.gameObject);
        GameEventManager.TriggerSlowDown(10f);
        Camera.main.GetComponent<CameraTrack>().Target = runner;

        Object prefab = Resources.Load("Beasts/effect_disappear");
        GameObject efx = (GameObject)Object.Instantiate(prefab);
        efx.transform.parent = runner;
        efx.transform.localPosition = new Vector3(0.1f, 0.1f, 0);
        efx.transform.localEulerAngles = new Vector3(0, 270, 0);

        // The hit box was made without a parent, so it has to be destroyed here on its own.
        if (hitBox != null)
        {
            hitBox.SetActive(true);
            Destroy(hitBox);
            hitBox = null;
        }
    }

    /// <summary>
    /// Layer mask with only bit 8 set, so the raycast hits only layer 8.
    /// </summary>
    public int groundLayer = 1 << 8;
    private bool OnThePlatform(float distance = 10f)
    {
        Vector3 direction = transform.TransformDirection(Vector3.down);
        // Casts along the bear's local down from the centre of its collider.
        if (Physics.Raycast(collider.bounds.center, direction, distance, groundLayer))
        {
            return true;
        }

        return false;
    }

    void ResetCollision()
    {
        // Runs only while the layer pair is still ignored, and clears frontCollider only in that
        // case.
        if (frontCollider != null && frontCollider.collider != null &&
            Physics.GetIgnoreLayerCollision(this.gameObject.layer, frontCollider.gameObject.layer))
        {
            Physics.IgnoreLayerCollision(this.gameObject.layer, frontCollider.gameObject.layer, false);
            frontCollider = null;
        }
    }
}
