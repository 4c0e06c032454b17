/*
 * On the runner's entry, activates the flowers in array order one after another, waiting interval
 * seconds after each. Each flower then plays its own show-up.
 */
using UnityEngine;
using System.Collections;

public class SunflowerGroup : MonoBehaviour {
	
	public Sunflower[] flowers;

    public float interval;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag(TagManager.Runner))
        {
            // Nothing stops this from running again, so each runner entry starts another
            // coroutine.
            StartCoroutine(ShowFlowers());
        }
    }

    IEnumerator ShowFlowers()
    {
        for (int i = 0; i < flowers.Length; i++)
        {
            flowers[i].gameObject.SetActive(true);

            // With interval 0.3 and four flowers, the flowers turn on at 0, 0.3, 0.6 and 0.9
            // seconds.
            yield return new WaitForSeconds(interval);
        }
    }
}
