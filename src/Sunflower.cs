/*
 * Animates a sunflower with three clips. It plays a show-up clip when the flower first starts
 * while active. When the runner enters the trigger it plays a step clip and then goes back to a
 * looping idle.
 */
using UnityEngine;

public class Sunflower : MonoBehaviour {
    AnimationState animShowup = null ;
    AnimationState animIdle = null ;
    AnimationState animStep = null;
	// Use this for initialization
	void Awake () {
        // Clip states are cached in Awake, which runs before Start, so Start can already play
        // showup.
        animIdle = animation["idle"];
        animIdle.wrapMode = WrapMode.Loop;
        animShowup = animation["showup"];
        animShowup.wrapMode = WrapMode.Once;  	
        animStep = animation["step"];
        animStep.wrapMode = WrapMode.Once;
        animStep.speed = 1.5f;

	}
	
	void Start()
    {
        // Start runs when the object is first enabled, so flowers activated later by
        // SunflowerGroup play their show-up then.
        if (animShowup != null && gameObject.activeSelf)
	    {
            animation.Play(animShowup.name);
	    }
	
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag(TagManager.Runner))
        {
            if (animStep != null)
            {
                 animation.Play(animStep.name);
            }

            if (animIdle != null)
            {
                 // Queued behind step, so idle loops only after step has finished.
                 animation.PlayQueued(animIdle.name);
            }
		   
        }
    }
}
