/*
 * Plays the crane form of the runner: it flies right at a fixed speed while the player drags it up
 * and down. Any collider it hits that is not ground is destroyed and counted, and candies it
 * passes through add lollipops. On the first physics step the camera turns 30 degrees. When the
 * timer fires, the runner comes back, the camera turns back, and this object is turned off and
 * destroyed 3 s later.
 */
using UnityEngine;
using Holoville.HOTween;
using PathologicalGames;

public class Crane : MonoBehaviour
{
	public float baseVelocity = 3.0f;
	public float duration = 5f;
	public float additionalSpeed = 1f;
    public Transform runner;
    
    /// <summary>
    /// -1 means no finger is being tracked.
    /// </summary>
    private int dragFingerIndex;
    private float deltaDist;
    private Vector3 lastDragPosition;
    /// <summary>
    /// False while inside a ground trigger, which blocks downward drags.
    /// </summary>
    private bool bDrag;
    private int timerId;
    private bool isGameOver;
    private bool canMove;
    private GameObject platformManager;
    private GameObject bgSpeedUp;
    private bool bTurnCamera = true;
    /// <summary>
    /// Saved in the same step that starts the turn, and put back by OnCameraComplete.
    /// </summary>
    private Vector3 originCameraAngle;

	void Start()
    {
		dragFingerIndex = -1;
	    deltaDist = 0f;
        bDrag = true;
        isGameOver = false;
	    canMove = true;

        Vector3 velocity = rigidbody.velocity;
        rigidbody.velocity += new Vector3(baseVelocity - velocity.x, 0, 0);

        Camera.main.GetComponent<CameraTrack>().Target = transform;

        Timer timer = TimerManager.GetInstance().CreateTimer(duration, TimerType.Once);
        timerId = timer.timerId;
        timer.Tick += StopShapeShifting;
        timer.Start();

        platformManager = GameObject.FindWithTag(TagManager.PlatformManager);
        platformManager.GetComponent<PlatformGenerator>().SetRunner(gameObject);

        // Speed-up backdrop attached to the camera at the crane's depth; StopFlyParticles removes
        // it.
        Object prefab = Resources.Load("Animations/bgSpeedUp");
        bgSpeedUp = (GameObject)Object.Instantiate(prefab);
        bgSpeedUp.transform.parent = Camera.main.transform;
        var cameraPos = Camera.main.transform.position;
        cameraPos.z = transform.position.z;
        bgSpeedUp.transform.position = cameraPos;
        bgSpeedUp.transform.localEulerAngles = Vector3.zero;

        RegisterEventListener();

        GameEventManager.TriggerSpeedUp(8.0f);

		// Set here so the first delta in Update starts from the spawn point.
		Runner.distanceTraveled = this.transform.position.x;
	}

    void Update()
    {
        if (isGameOver)
        {
            return;
        }

		// Adds the x distance moved since the last frame; for example, going from 10.0 to 10.3
		// adds 0.3.
		GameData.distancePerGame += this.transform.position.x - Runner.distanceTraveled;
        Runner.distanceTraveled = this.transform.position.x;
		GameData.GoldSum = GameData.GoldValue * GameData.LolipopPerGame + GameData.MonsterValue * GameData.MonsterNum;
    }

    void FixedUpdate()
    {
        if (!isGameOver && canMove)
        {
            // Starts from zero, so y and z speed are cleared each step; vertical movement comes
            // only from the drag moving the transform.
            Vector3 velocity = Vector3.zero;

            // add speed to the velocity		
            velocity.x = baseVelocity;

            rigidbody.velocity = velocity;
        }

        if (bTurnCamera)
        {
            // A relative tween: it turns the camera 30 degrees about y from its current angle over
            // 3 s, once only.
            HOTween.To(Camera.main.transform, 3f, new TweenParms()
                .Prop("localEulerAngles", new Vector3(0, 30, 0), true)
                .Ease(EaseType.EaseInOutQuad)
                .UpdateType(UpdateType.Update));

            bTurnCamera = false;
            originCameraAngle = Camera.main.transform.localEulerAngles;
        }
    }

    void OnCollisionEnter(Collision other)
    {
        var direction = SideOfCube(other);
        if (other.collider.CompareTag(TagManager.Ground))
        {
            if (direction == "back")
            {
                canMove = false;
                rigidbody.velocity = Vector3.zero;
            }
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the collider can still be read
            // below; turning it off stops any more contacts before then.
            Destroy(other.gameObject);
            Transform particleTransform = PoolManager.Pools["ParticlePool"].Spawn("baozha");
            // Puts the effect 0.1 above the collider's centre and moves it on z by minus half of
            // its x size.
            particleTransform.position = other.collider.bounds.center + new Vector3(0, 0.1f, -other.collider.bounds.size.x*0.5f);
            other.collider.enabled = false;

            SoundManager.PlayCraneCollisionSound();
            GameData.MonsterNum++;
        }

        if (direction == "up")
        {
            rigidbody.velocity = Vector3.zero;
        }
    }

    void OnCollisionExit(Collision other)
    {
        if (other.collider.CompareTag(TagManager.Ground))
        {
            canMove = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Ground))
        {
            bDrag = false;
        }
        else if (other.CompareTag(TagManager.CandyYellow) ||
           other.CompareTag(TagManager.CandyOrange) ||
           other.CompareTag(TagManager.CandyRed) ||
           other.CompareTag(TagManager.CandyBlue) ||
           other.CompareTag(TagManager.CandyGreen) ||
           other.CompareTag(TagManager.CandyPink) ||
           other.CompareTag(TagManager.CandyPurple))
        {
            other.gameObject.SetActive(false);

            Transform particleTransform = PoolManager.Pools["ParticlePool"].Spawn("xingxing");
            particleTransform.position = this.transform.position;
            particleTransform.localEulerAngles = new Vector3(0, 180f, 0);

            PetAttribute pet = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
            // Each candy gives 1 plus the current pet's extra count; an extra of 2 gives 3.
            int lollipopNum = 1 + (int)pet.curExtraGem;
            GameData.LolipopPerGame += lollipopNum;
			GameData.GemPerGame ++;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(TagManager.Ground))
        {
            bDrag = true;
        }
    }

	void OnDrag (DragGesture gesture)
	{
	    if (isGameOver)
	    {
		    return;
	    }

	    var finger = gesture.Fingers [0];

		if( gesture.Phase == ContinuousGesturePhase.Started )
		{
		    dragFingerIndex = finger.Index;
            // A drag is tracked by the finger that started it; other fingers are ignored.
            lastDragPosition = GetWorldPos(gesture.Position);
		}
		else if( finger.Index == dragFingerIndex )
		{
            if (gesture.Phase == ContinuousGesturePhase.Updated)
            {
                Vector3 currentPosition = GetWorldPos(gesture.Position);
                // The crane moves by the finger's world y change, so it follows the finger one to
                // one.
                deltaDist = currentPosition.y - lastDragPosition.y;
                // Inside a ground trigger only upward drags are applied.
                if (!bDrag && deltaDist < 0)
                {
                    return;
                }
                Vector3 pos = transform.position;
                pos.y += deltaDist;
                transform.position = pos;
                lastDragPosition = currentPosition;
            }
            else
            {
                // Any phase other than Updated ends tracking.
                dragFingerIndex = -1;
                deltaDist = 0;
            }
		}
	}

    Vector3 GetWorldPos(Vector2 screenPos)
    {
        Ray touchRay = Camera.main.ScreenPointToRay(screenPos);
        // Finds where the ray meets the plane z = 0; an origin z of -10 with a direction z of 1
        // gives t = 10.
        float zDelta = - touchRay.origin.z / touchRay.direction.z;
        return touchRay.GetPoint(zDelta);
    }

    void StopShapeShifting()
    {
        GameEventManager.TriggerStopShapeShifting("crane");
        GameEventManager.TriggerSlowDown(12f);
        var pos = transform.position;
        // Turned off now but destroyed 3 s later, so this component is still there when the 1.5 s
        // camera tween calls OnCameraComplete.
        gameObject.SetActive(false);

        runner.gameObject.SetActive(true);
        runner.position = pos + new Vector3(0, 0.5f, 0);
	    runner.GetComponent<Runner>().SubState(RunnerState.Crane);
        runner.rigidbody.isKinematic = false;
        platformManager.GetComponent<PlatformGenerator>().SetRunner(runner.gameObject);
        Camera.main.GetComponent<CameraTrack>().Target = runner;

        Object prefab = Resources.Load("Beasts/effect_disappear");
        GameObject efx = (GameObject)Object.Instantiate(prefab);
        efx.transform.parent = runner;
        efx.transform.localPosition = new Vector3(0.1f, 0.1f, 0);
        efx.transform.localEulerAngles = new Vector3(0, 270, 0);

        StopFlyParticles();

        // Turns the camera back by 30 degrees; OnCameraComplete then sets the saved angle exactly.
        HOTween.To(Camera.main.transform, 1.5f,
            new TweenParms()
                .Prop("localEulerAngles", new Vector3(0, -30, 0), true)
                .UpdateType(UpdateType.FixedUpdate)
                .OnComplete(OnCameraComplete));

        Destroy(gameObject, 3);
    }

    void OnCameraComplete()
    {
        Camera.main.transform.localEulerAngles = originCameraAngle;
    }

    private void RegisterEventListener()
    {
        GameEventManager.GameOver += GameOver;
    }

    void GameOver()
    {
        isGameOver = true;
        // Stopping the timer stops StopShapeShifting from running after the game is over.
        Timer timer = TimerManager.GetInstance().GetTimer(timerId);
        if (timer != null && !timer.IsStop())
        {
            timer.Stop();
        }
        StopFlyParticles();
        GameEventManager.UnregisterAll();
    }
    
    /// <summary>
    /// Same method as the bear's: the first contact normal is moved into local space, rounded, and
    /// named, or an empty string if it matches no axis.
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

    void SetRunner(Transform target)
    {
        runner = target;
    }

    /// <summary>
    /// Safe to call more than once, because the field is set to null after the destroy.
    /// </summary>
    void StopFlyParticles()
    {
        if (bgSpeedUp != null)
        {
            Destroy(bgSpeedUp);
            bgSpeedUp = null;
        }
    }
}
