/*
 * Crossfades a plant between a shake and an idle animation when other code calls PlayShake or
 * PlayIdle.
 */
using UnityEngine;

public class PlantMogu : MonoBehaviour {
	/// <summary>
	/// Nothing in this class assigns either state; each Play method crossfades only after another
	/// object has set the matching field.
	/// </summary>
	public AnimationState animShake = null ;  
	public AnimationState animIdle = null ;
	

	// Use this for initialization
	void Awake () {
	}
	
    void Start()
    {
        
    }

    public void PlayIdle()
    {
        if (animIdle != null)
        {
            animation.CrossFade(animIdle.name);
        }
    }

    public void PlayShake()
    {
        if (animShake != null)
        {
            animation.CrossFade(animShake.name);
        }
    }
}
