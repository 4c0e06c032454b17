/*
 * Picks a random prefab index at start and destroys its object when no prefab fits.
 */
using UnityEngine;

public class DiamondChooser : MonoBehaviour {
    public Transform[] prefabs;
     Vector3 position;
    // Use this for initialization
    void Start()
    {

        int index = 0;
        
            index = Random.Range(0, prefabs.Length);
       

        // True only when prefabs is empty: Random.Range(0, 0) gives 0.
        if (index > prefabs.Length - 1)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }



       

    }
}
