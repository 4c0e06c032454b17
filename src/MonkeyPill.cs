/*
 * Keeps this spinning pickup only for the runners "Bobe" and "Panda_usa", and hides it and its
 * parent for any other runner. A pickup that stays active spins at 50 degrees per second and
 * destroys its parent when the runner touches it.
 */
using UnityEngine;

public class MonkeyPill : MonoBehaviour {

	// Use this for initialization
    void Start()
    {
        if(Runner.id != "Bobe" && Runner.id != "Panda_usa")
        {
            // Both objects are deactivated, so the parent holder disappears along with the pickup.
            gameObject.SetActive(false);
            transform.parent.gameObject.SetActive(false);
        }
    }
	// Update is called once per frame
	void Update () 
    {
        transform.Rotate(0, Time.deltaTime * 50, 0);
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Runner))
        {
            Destroy(transform.parent.gameObject);
        }
    }
}
