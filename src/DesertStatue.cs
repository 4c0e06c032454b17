/*
 * Jumps 10000 units up whenever it meets the ground by collision or trigger, and nudges itself
 * along Z every frame.
 */
using UnityEngine;

public class DesertStatue : MonoBehaviour {
	int direction = -1;
    void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag(TagManager.Ground))
        {
			this.transform.position += new Vector3(0,10000,0);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Ground))
        {
            this.transform.position += new Vector3(0, 10000, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.position += new Vector3(0, 0, direction *0.001f);
        // The sign alternates, so consecutive frames cancel and Z jitters by 0.001 without
        // drifting.
        direction *= -1;
    }
    
}
