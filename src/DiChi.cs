using UnityEngine;
using PathologicalGames;


public class DiChi : MonoBehaviour {

	// Use this for initialization
	void Start () {
		animAttack = animation["collision"];
	}
	
	void  OnCollisionEnter(Collision other) {

		if(other.collider.CompareTag(TagManager.Runner)){
			animation.Play(animAttack.name);
		 }	
	 }
	/// <summary>
	/// The collider is disabled and destruction requested first. Destroy takes effect at frame end,
	/// so the bounds are still readable for placing the explosion.
	/// </summary>
	void HandleDestroyBlock() {
		collider.enabled = false;
		Object.Destroy(gameObject);
		
		Transform exposion		 = PoolManager.Pools["ParticlePool"].Spawn("baozha");
		exposion.position 		 = collider.bounds.center + new Vector3(0,0.1f,-collider.bounds.size.x*0.5f);
		SoundManager.PlayExposionSound();		
	}
	
	private AnimationState animAttack;
}
