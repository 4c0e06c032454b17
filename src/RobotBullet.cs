/*
 * Bullet that moves left at speed through its rigidbody velocity and destroys itself after
 * duration seconds or on hitting the runner.
 */
using UnityEngine;

public class RobotBullet : MonoBehaviour {
	
	public float speed = 0.5f;
	
	public float duration = 5.0f;
	
	private float elapsedTime;
	
	// Use this for initialization
	void Start () {
	
		elapsedTime = 0.0f;
		rigidbody.velocity = new Vector3(-speed, 0, 0);
	}
	
	// Update is called once per frame
	void Update () {
		
		elapsedTime += Time.deltaTime;
		
		if( elapsedTime > duration )
		{
			collider.enabled = false;
			Destroy(gameObject);
			enabled	= false;
		}
	}
	
	void  OnCollisionEnter(Collision other) {

		if(other.collider.CompareTag(TagManager.Runner)){
			// The collider is turned off at once so no further contacts register before Destroy
			// takes effect at frame end.
			collider.enabled = false;
			Destroy(gameObject);
		}	
	 }
}
