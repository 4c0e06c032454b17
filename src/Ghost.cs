using UnityEngine;
using System.Collections;

public class Ghost : SimpleMonster {

	private AnimationState animAttack;
	private AnimationState animIdle;
	
	// Use this for initialization
	private void Start () {
		animIdle 			= animation["idle"];
		animAttack 			= animation["attack"];
		
		animIdle.wrapMode 	= WrapMode.Loop;
		animAttack.wrapMode = WrapMode.Default;
		animAttack.speed    = 2.0f;
	}
	
	private void  OnTriggerEnter(Collider other) 
	{
		if(other.CompareTag(TagManager.Runner))
		{
			StartCoroutine(OnFire());
		}
	}
	
	private IEnumerator OnFire()
	{
		animation.CrossFade(animAttack.name);
		
		// Waits the attack clip's length divided by speed, plus 0.2 s. For example, length 1.0 at
		// speed 2.0 waits 0.7 s.
		yield return new WaitForSeconds(animAttack.length/animAttack.speed+0.2f);
		Object prefab = Resources.Load("Enemies/GhostBullet");
		GameObject bullet = (GameObject)Instantiate(prefab);
		
		// The bullet spawns on the negative x side, offset by the collider's z size.
		bullet.transform.position = collider.bounds.center + new Vector3(-collider.bounds.size.z, 0, 0);
		animation.CrossFade(animIdle.name);
	}
}
