/*
 * Spins a pickup about Y at 50 degrees per second and destroys its parent object, which removes
 * the pickup with it, when the runner touches it.
 */
using UnityEngine;
using PathologicalGames;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class Sprint : MonoBehaviour {

    // Update is called once per frame
    void Update()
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
