/*
 * Keeps this spinning pickup only for the runners "GGBond" and "Panda", and hides it and its
 * parent for any other runner. A pickup that stays active spins at 50 degrees per second and
 * destroys its parent when the runner touches it.
 */
using UnityEngine;
using PathologicalGames;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class TigerPill : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        // Runner.id is checked once in Start; both the pickup and its parent are deactivated for
        // runners not listed.
        if (Runner.id != "GGBond" && Runner.id != "Panda")
        {
            gameObject.SetActive(false);
            transform.parent.gameObject.SetActive(false);
        }
    }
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
