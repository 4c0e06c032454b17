/*
 * On a Runner-tagged trigger, activates road (this object if none is set) and eases it by
 * deltaDist over moveDuration.
 */
using UnityEngine;

public class FloatMoveRoad : MonoBehaviour {
    public GameObject road;
    public Vector3 deltaDist;
    public float moveDuration = 0.5f;
	// Use this for initialization
	void Start () {
        if (road  == null)
        {
            road = this.gameObject;
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Runner) && road != null)
        {
            road.SetActive(true);
            // The target is taken at trigger time, so each further entry moves the road another
            // deltaDist.
            Vector3 targetPos = road.transform.position + deltaDist;
            iTween.MoveTo(road, iTween.Hash("time", moveDuration, "position", targetPos, "easetype", iTween.EaseType.easeOutSine));
        }
    }
}
