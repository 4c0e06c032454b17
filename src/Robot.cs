/*
 * Monster that, when the runner enters its trigger, spawns a RobotBullet left of its collider
 * center, 0.1 beyond the collider's z size.
 */
using UnityEngine;

public class Robot : SimpleMonster {

	private void  OnTriggerEnter(Collider other) {
		if(other.CompareTag(TagManager.Runner)){
			OnFire();
		 }	
	 }
	
	private void OnFire()
	{
		
		Object prefab 	= Resources.Load("Enemies/RobotBullet");
		GameObject bullet = (GameObject)Instantiate(prefab );
		bullet.transform.position = collider.bounds.center +new Vector3(-(collider.bounds.size.z+0.1f), 0, 0);
		
	}
}
