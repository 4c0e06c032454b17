/*
 * Monster that runs the SimpleMonster setup, then loops and starts its idle clip. On a runner
 * trigger it passes the event to the base class and crossfades to its looping attack clip. Each
 * clip step is skipped when that clip is missing.
 */
using UnityEngine;

public class ThreeEyeMonster : SimpleMonster {

	private AnimationState animIdle;
	private AnimationState animAttack;
	
	// Use this for initialization
	void Start () {
		base.Start();
		animIdle		   = animation["idle"];
		animAttack		   = animation["attack"];
		
		if(animIdle!=null) animIdle.wrapMode  = WrapMode.Loop;
		if(animAttack!=null) animAttack.wrapMode = WrapMode.Loop;
		if(animIdle!=null){
			animation.Play(animIdle.name);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		base.OnTriggerEnter(other);
		if(other.CompareTag(TagManager.Runner)&& animAttack!=null)
		{
			animation.CrossFade(animAttack.name);
		}
	}
}
