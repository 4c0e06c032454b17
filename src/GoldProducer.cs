/*
 * Randomly spawns one prefab as a child at its origin, or destroys itself.
 */
using UnityEngine;

public class GoldProducer : MonoBehaviour {
    public Transform[] prefabs;
     Transform goldpoint;
     Vector3 position;
    // Use this for initialization
    void Start()
    {

        int index = 0;
        
            // Four extra slots past the array. With 2 prefabs, indices 2 to 5 (four out of six)
            // destroy this object.
            index = Random.Range(0, prefabs.Length+4);
        

        if (index > prefabs.Length - 1)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }

        Transform item = (Transform)Instantiate(prefabs[index]);
        item.position = Vector3.zero;
        item.parent = this.transform;
        item.localPosition = Vector3.zero;

    }
}
