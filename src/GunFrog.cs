/*
 * Monster that loops its idle clip. When the runner enters its trigger, it crossfades to the
 * attack clip, waits, returns to idle and spawns a RobotBullet left of its collider center, offset
 * by the collider's z size.
 */
using UnityEngine;
using System.Collections;

public class GunFrog : SimpleMonster {

	private AnimationState animIdle;
	private AnimationState animAttack;
	
    // Use this for initialization
	void Start () {
		animIdle					= animation["idle"];
		animAttack					= animation["gongji"];
		animIdle.wrapMode			= WrapMode.Loop;
		animAttack.wrapMode			= WrapMode.Default;
		animation.Play(animIdle.name);
	}
	
	private void  OnTriggerEnter(Collider other) {
		if(other.CompareTag(TagManager.Runner)){
			StartCoroutine(OnFire());
		 }	
	 }
	
	private IEnumerator OnFire()
	{
		animation.CrossFade(animAttack.name);
		
		// The wait is the attack state's current time divided by its speed, read right after the
		// crossfade starts.
		yield return new WaitForSeconds(animAttack.time/animAttack.speed);
		
		animation.CrossFade(animIdle.name);
		
		Object prefab 	= Resources.Load("Enemies/RobotBullet");
		GameObject bullet = (GameObject)Instantiate(prefab );
		bullet.transform.position = collider.bounds.center +new Vector3(-collider.bounds.size.z, 0, 0);
	}
}
