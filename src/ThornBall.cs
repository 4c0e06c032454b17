using UnityEngine;
using PathologicalGames;

public class ThornBall : MonoBehaviour {

	private AnimationState animAttack;
	
	void Start () {
		animAttack			= animation["thornball attackB"];
		// The attack clip plays at triple speed.
		animAttack.speed 	= 3;
	}
	void  OnCollisionEnter(Collision other) {

		if(other.collider.CompareTag(TagManager.Runner)){
			animation.Play(animAttack.name);
		 }	
	 }
	/// <summary>
	/// The collider is disabled and destruction requested first. Destroy takes effect at frame end,
	/// so the bounds are still readable for the explosion position.
	/// </summary>
	void HandleDestroyBlock() {
		collider.enabled = false;
		Object.Destroy(gameObject);
		
		Transform exposion		 = PoolManager.Pools["ParticlePool"].Spawn("baozha");
		exposion.position 		 = collider.bounds.center + new Vector3(0,0.1f,-collider.bounds.size.x*0.5f);
		SoundManager.PlayExposionSound();		
	}
}
