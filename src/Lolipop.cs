/*
 * Runs a collectible candy that the runner picks up by touch or that a magnet pulls in. When the
 * runner enters its trigger, it reports the pickup through GameEventManager, plays a sound chosen
 * by the candy's tag, and then calls Disappear. Disappear spawns a pooled pickup effect and adds
 * to the per-game counters in GameData. On some pickups it also sends a star effect flying across
 * the UI to the score background, and the tween's completion callback adds a second effect there.
 * Another object starts magnet mode by calling OnMagnetEffect, and after that FixedUpdate steers
 * the candy toward the target on each physics step.
 */
using UnityEngine;
using PathologicalGames;
using Holoville.HOTween;


public class Lolipop : MonoBehaviour {

    /// <summary>
    /// Starts as Normal in Start; only OnMagnetEffect changes it, and no code in this class sets it
    /// back.
    /// </summary>
    LolipopState state;
    public float magnetVelocity = 0.05f;
	
	public int itype = -1;
    Transform moveTo;

    /// <summary>
    /// Assigned in Start but never read in this class.
    /// </summary>
    string[] sparkEffect;
    /// <summary>
    /// Runner position captured at pickup; Disappear projects it to place the flying star on
    /// screen.
    /// </summary>
    Vector3 runnerPos;

    void Start()
    {
        sparkEffect = new string[] { "SmallSpark", "SparkBlue" };
        state = LolipopState.Normal;
        moveTo = null;
    }
    void FixedUpdate()
    {
        if (state == LolipopState.TriggerMagnet)
        {
            MoveTo();
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.tag.Contains(TagManager.Runner))
        {
            runnerPos = col.transform.position;
			
			// Reports the pickup with the candy's itype and an amount of 1 before the object is
			// destroyed.
			GameEventManager.TriggerCollectCoin(itype, this.gameObject, 1);
            
            if (this.gameObject.tag.Equals(TagManager.CandyYellow)
            || this.gameObject.tag.Equals(TagManager.CandyOrange))
            {
                SoundManager.PlayGem2Sound();
            }
            else if (this.gameObject.tag.Equals(TagManager.CandyRed))
            {
                SoundManager.PlayOnestudioCoin1();
            }
            else
            {
                SoundManager.PlayGem2Sound();
            }

            Disappear();
        }
    }

    private void Disappear()
    {
        // Unity destroys the object only at the end of the frame, so the transform reads below
        // still return this candy's position.
        Destroy(this.gameObject);
        Transform pickupEffect = PoolManager.Pools["ParticlePool"].Spawn("xingxing");
        pickupEffect.position = transform.position;
        pickupEffect.localEulerAngles = new Vector3(0, 180, 0);
        
        //全局获得的奖励记录
        PetAttribute refPet = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
        // The pet's extra-gem bonus is truncated to an int and added to 1; curExtraGem 1.7 gives a
        // rate of 2, and 0 gives 1.
        int gemExtraRate = 1 + (int)refPet.curExtraGem;
        GameData.LolipopPerGame += gemExtraRate;
        GameData.GemPerGame++;
        // Fires only while GameData.GoldSum is a multiple of 50, 0 included; this method does not
        // change GoldSum.
        if (GameData.GoldSum % 50f == 0)
        {
            Object effect = Resources.Load("Props/nengliangshouji");
            GameObject flyingStar = (GameObject)Instantiate(effect);
            flyingStar.transform.position = this.transform.position;
            
            effect = null;
            
            //例子起点是螺线糖果要在ui相机坐标系下计算起来
            GameObject uiRoot = GameObject.Find("UI Root");
            // ScoreBg sits directly under UI Root, and the star is parented to UI Root, so both
            // localPositions are in the same space.
            GameObject scoreBg = GameObject.Find("UI Root/ScoreBg");
            if (uiRoot != null && scoreBg != null)
            {
                float standardScreenWidth = 1920;
                float standardScreenHeight = 1080;
                Vector3 uiPos = Camera.main.WorldToViewportPoint(runnerPos);
                // Viewport coordinates in the range 0 to 1 are moved to the screen centre and scaled
                // to a 1920x1080 reference; x = 0.75 gives 480, and x = 0.25 gives -480.
                uiPos.x = (uiPos.x - 0.5f) * standardScreenWidth;
                uiPos.y = (uiPos.y - 0.5f) * standardScreenHeight;
                flyingStar.transform.parent = uiRoot.transform;
                flyingStar.transform.localPosition = new Vector3(uiPos.x, uiPos.y, 0);

                // Moves the star over 1 second to 130 units left of ScoreBg and passes ScoreBg to
                // FlyingStarsComplete as parms[0].
                HOTween.To(flyingStar.transform, 1, new TweenParms().Prop("localPosition", scoreBg.transform.localPosition + new Vector3(-130, 0, 0)).OnComplete(FlyingStarsComplete, scoreBg.transform));
			
            }
        }
    }

    void FlyingStarsComplete(TweenEvent e)
    {
        if(e.parms != null)
        {
            // Reads the ScoreBg transform that the tween above stored as its first parameter.
            Transform scoreBg = e.parms[0] as Transform;

            Object effect = Resources.Load("Props/jx");
            GameObject go = (GameObject)Instantiate(effect);

            go.transform.parent = scoreBg;
            // Uses the same -130 x offset as the tween target, so the effect appears where the
            // star landed, pulled 50 units forward on z.
            go.transform.localPosition = new Vector3(-130, 0, -50);
            effect = null;
        }
    }
    /// <summary>
    /// Called by a magnet holder; target must have a collider, because MoveTo reads its bounds on
    /// every step.
    /// </summary>
    public void OnMagnetEffect(Transform target)
    {
        moveTo = target;
        state = LolipopState.TriggerMagnet;
    }

    public bool isInMagnetEffect()
    {
        return state == LolipopState.TriggerMagnet;
    }
    void MoveTo()
    {
        if(moveTo == null)
        {
            return;
        }

        
        // Compares this candy's right edge with the target's left edge to tell whether the candy
        // is still behind the target on x.
        float thisRightX = transform.position.x + this.collider.bounds.size.x * 0.5f;
        float leftX  = moveTo.position.x - moveTo.collider.bounds.size.x * 0.5f;
        if(thisRightX < leftX)
        {
            if(this.rigidbody != null)
            {
               // While behind, matches the target's rigidbody velocity plus 1 on x, so the candy
               // gains on a moving runner.
               this.rigidbody.velocity = moveTo.rigidbody.velocity + new Vector3(1, 0, 0);
            }
        }
        // Also steps straight toward the target's collider centre, by at most 0.08 per physics
        // step.
        transform.position = Vector3.MoveTowards(transform.position, moveTo.collider.bounds.center, 0.08f);
    }
}
