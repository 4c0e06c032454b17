using UnityEngine;

public class OilTank : MonoBehaviour {
  private AnimationState bomb;
  public GameObject boomPrefab;
  
  void Start() {
    bomb = animation["bomb"];
    bomb.wrapMode = WrapMode.Once;
  }

  void OnCollisionEnter(Collision other){
    if(other.collider.CompareTag(TagManager.Runner)){
      DestroyItself();
    }
  }

  private void DestroyItself(){    
    Object prefab = Resources.Load("Obstacles/baozha");
    GameObject boomItem = (GameObject)Instantiate(prefab);
	 boomItem.transform.position = collider.bounds.center + new Vector3(0,0,-collider.bounds.size.x * .5f);
    // The collider is turned off once the explosion is placed (a disabled collider's bounds are
    // empty), so that a second contact cannot spawn another explosion while the animation plays.
    collider.enabled = false;
    prefab = null;
    animation.Play(bomb.name);
    SoundManager.PlayExposionSound();
    // The 0.8 s delay gives the "bomb" animation time to play before the object goes away.
    Destroy(this.gameObject,.8f);
  }
}
