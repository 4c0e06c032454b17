/*
 * Destroys its object once targetAnim, after being seen playing, stops playing.
 */
using UnityEngine;

public class DestroyAnimation : MonoBehaviour {

    public AnimationClip targetAnim;
    private bool isPlayed;

	// Update is called once per frame
	void Update () {
		if(targetAnim != null && !isPlayed)
	    {
	         // Latches true on the first frame the clip is playing.
	         isPlayed = animation.IsPlaying(targetAnim.name);  
	    }
        else if(isPlayed && (!animation.IsPlaying(targetAnim.name)))
	    {
	        Destroy(this.gameObject);
	    }
	}
}
