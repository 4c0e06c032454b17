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
	/// Destruction is requested first. Destroy takes effect at frame end, so the bounds are still
	/// readable for placing the explosion. The collider is disabled after they are read, as a
	/// disabled collider's bounds are empty.
	/// </summary>
	void HandleDestroyBlock() {
		Object.Destroy(gameObject);
		
		Transform explosion		 = PoolManager.Pools["ParticlePool"].Spawn("baozha");
		explosion.position 		 = collider.bounds.center + new Vector3(0,0.1f,-collider.bounds.size.x*0.5f);
		collider.enabled = false;
		SoundManager.PlayExposionSound();		
	}
	
	private AnimationState animAttack;
}
