/*
 * Monster that runs the shared SimpleMonster setup, loops its idle and run clips, leaves the jump
 * clip on default wrap and starts idle; trigger entry is handed to the base class.
 */
using UnityEngine;

public class BaolongMonster : SimpleMonster {

	// Use this for initialization
	private AnimationState animIdle;
	private AnimationState animRun;
	private AnimationState animAttack;
	private void Start () {
	    base.Start();
		animIdle		= animation["idle 1"];
		animRun			= animation["run"];
		animAttack 		= animation["jump"];
		
		animIdle.wrapMode 	= WrapMode.Loop;
		animRun.wrapMode 	= WrapMode.Loop;
		animAttack.wrapMode = WrapMode.Default ;
		if(animIdle!=null){
			animation.Play(animIdle.name);
		}
	}
	
	void OnTriggerEnter(Collider other){
		base.OnTriggerEnter(other);
	}
}
