/*
 * Spins a pickup about its Y axis at 50 degrees per second and, when the runner touches it,
 * destroys the parent object, which removes the pickup with it.
 */
using UnityEngine;
using PathologicalGames;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Magnet : MonoBehaviour {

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
