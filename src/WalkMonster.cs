/*
 * Monster that loops its walk clip in place until the runner enters its trigger. It then moves
 * left toward a point walkingDist from its start, at speed units per second. It is destroyed one
 * second after the runner leaves the trigger.
 */
using UnityEngine;

public class WalkMonster : SimpleMonster {

	public float walkingDist = 5.0f;
	public float speed = 0.1f;
	
	private Vector3 dest;
	
	private AnimationState animWalk;
	
	private bool bWalked;
	
	// Use this for initialization
	void Start () {
		animWalk					= animation["walk"];
		animWalk.wrapMode			= WrapMode.Loop;
		animation.Play(animWalk.name);
		dest 	  					= transform.position+new Vector3(-walkingDist,0,0);
		bWalked 					= false;
	}
	
	// Update is called once per frame
	void Update () {

		if(bWalked)
		{
			// MoveTowards never overshoots, so the monster stops at dest; with the defaults that
			// is 5 units in 50 seconds.
			float step = speed*Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position,dest,step);
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(!bWalked && other.CompareTag(TagManager.Runner))
		{
			bWalked = true;
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if(bWalked && other.CompareTag(TagManager.Runner))
		{
			Destroy(gameObject,1);
		}
	}
}
