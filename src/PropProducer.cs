/*
 * On start, instantiates one prefab picked at random from objects and attaches it at this object's
 * local origin. Random.Range excludes its upper bound, so any index it returns is valid; objects
 * must not be empty.
 */
using UnityEngine;

public class PropProducer : MonoBehaviour {

    public GameObject[] objects;

	// Use this for initialization
	void Start () {
        int index = Random.Range(0, objects.Length);

        GameObject obj = (GameObject)GameObject.Instantiate(objects[index]);
        Transform target = obj.transform;
        target.position = Vector3.zero;
        target.parent = transform;
        target.localPosition = Vector3.zero;
	}
}
