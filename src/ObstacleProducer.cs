/*
 * Instantiates one random entry of objects as a child and sets its local position by index.
 */
using UnityEngine;

public class ObstacleProducer : MonoBehaviour {
	
	public GameObject[] objects;
    
	void Start () {
        
        int index = Random.Range(0, objects.Length);
        Transform item = ((GameObject)Object.Instantiate(objects[index])).transform;
        item.position = Vector3.zero;
        item.parent = this.transform;
        
        // Indices 1 and 6 sit 0.1 lower and all others sit at the origin. Index 6 can occur only
        // with seven or more objects.
        if (index == 1)
        {
            item.localPosition = new Vector3(0f, -0.1f,0f);
        }
        else if (index == 0)
        {
            item.localPosition = new Vector3(0, 0, 0);
        }
        else if (index == 6)
        {
            item.localPosition = new Vector3(0, -0.1f, 0);
        }
        else
        {
            item.localPosition = new Vector3(0,0,0);
        }
        
	}

}
