/*
 * HandleDestroyBlock removes the block, places an explosion prefab against its collider and plays
 * the explosion sound.
 */
using UnityEngine;

public class RoadBlock : MonoBehaviour {

    void OnCollisionEnter(Collision other){   
    }

    void HandleDestroyBlock()
    {
        // Destroy takes effect at frame end, so the collider is still read below.
        Destroy(this.gameObject);
        Object prefab = Resources.Load("Obstacles/baozha");
        GameObject boomItem = (GameObject)Instantiate(prefab);
	 boomItem.transform.position = collider.bounds.center + new Vector3(0,0.1f,-collider.bounds.size.x * .5f);
        collider.enabled = false;
        prefab = null;
        SoundManager.PlayExposionSound();
    }

}
