/*
 * Follows the runner like FollowedSprite and, every playIdleInterval seconds of fixed time,
 * cross-fades a random one-shot idle clip, then queues the plain idle.
 */
using UnityEngine;

public class FollowedPet : FollowedSprite {
	
	public AnimationClip animaSimpleIdle;
	public AnimationClip[] animaOnceTimeIdle;
	private float countdown;
	public  float playIdleInterval =4f; 
	
	protected virtual void Start() {
	    
		base.Start ();
		countdown = 0f;
	}
	protected virtual void FixedUpdate() {
		countdown += Time.fixedDeltaTime;
		if (countdown > playIdleInterval) {
				countdown = 0f;
				// Needs at least one clip, since Random.Range(0, 0) returns 0 and indexing an
				// empty array throws.
				int length = animaOnceTimeIdle.Length;
				animation.CrossFade (animaOnceTimeIdle [Random.Range (0, length)].name);
				animation.CrossFadeQueued (animaSimpleIdle.name);
			}
		
	}
	
	protected virtual void LateUpdate ()
	{
		base.LateUpdate ();	
	}
}
