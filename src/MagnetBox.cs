/*
 * Keeps a trigger box on the runner and, while the runner is in the Magnet state, passes each
 * Lolipop-tagged object it touches to the runner.
 */
using UnityEngine;

public class MagnetBox : MonoBehaviour {

    private Transform target;
    private Runner runner;

	// Update is called once per frame
	void Update () {
	    if (target != null)
        {
            transform.position = target.position;
        }
	}

    void OnTriggerEnter(Collider other)
    {
        // Contains matches any tag holding the Lolipop string, not just an exact match.
        if (other.tag.Contains(TagManager.Lolipop))
        {
            if (runner != null && runner.IsStated(RunnerState.Magnet))
            {
                runner.AddMagnetLolipop(other.transform);    
            }

        }
    }

    /// <summary>
    /// Until this is called, target and runner stay null, so the box neither follows nor collects.
    /// </summary>
    public void SetTarget(Transform target)
    {
        
        this.target = target;
        runner = target.GetComponent<Runner>();
        if (runner == null)
        {
            Debug.LogError("There should be a component named \"Runner\" attached to character.");
        }
        
    }

  
}
