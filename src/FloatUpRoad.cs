/*
 * Lowers road by deltaDist and hides it at start. On a Runner-tagged trigger it shows the road and
 * moves it back up over moveDuration.
 */
using UnityEngine;

public class FloatUpRoad : MonoBehaviour {
    public GameObject road;
    public float deltaDist = 1.0f;
    public float moveDuration = 0.5f;
    // Use this for initialization
    void Start()
    {
        if (road != null)
        {
            Vector3 tmpPos = road.transform.position;
            tmpPos.y -= deltaDist;
            road.transform.position = tmpPos;
            road.SetActive(false);
        }
        else
        {
            // With no road set, this object is used but is neither lowered nor hidden, so the
            // trigger raises it above its start.
            road = this.gameObject;
        }

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Runner) && road!=null)
        {
            road.SetActive(true);
            float targetHeight = road.transform.position.y + deltaDist;
            iTween.MoveTo(road, iTween.Hash("time", moveDuration, "y", targetHeight, "easytype", iTween.EaseType.easeOutSine ));
        }
    }
}
