/*
 * Gathers all Lolipop components under this object at start. Each gets an endless ping-pong iTween
 * that raises it by moveOffset over moveTime, started interval seconds after the previous one.
 */
using UnityEngine;
using System.Collections;

public class FloatPropGroup : MonoBehaviour {

    Lolipop[] props;
    private int iPropCount;
    public float interval = 0.1f;
    public float moveOffset = 0.1f;
    public float moveTime = 1.0f;
    // Use this for initialization
    void Start () {
        props = transform.GetComponentsInChildren<Lolipop>();
        iPropCount = props.Length;
        StartFloating();
    }

    // Update is called once per frame
    void Update () {

    }
    void FixedUpdate() {
        if (props != null){
            for (int i = 0; i < props.Length; i++){
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Runner))
        {

        }
    }

    void StartFloating()
    {
        for (int i = 0; i < iPropCount; i++)
        {
            Hashtable args = new Hashtable();
            args.Add("easeType", iTween.EaseType.linear);
            // The target is an absolute y read now. For example, y 2 with moveOffset 0.1 bobs
            // between 2 and 2.1.
            args.Add("y", props[i].transform.position.y+moveOffset);
            args.Add("time", moveTime);
            // With interval 0.1 the fourth prop (i = 3) starts 0.3 s after the first, so the group
            // ripples.
            args.Add("delay", interval * i);
            args.Add("loopType", "pingPong");
            iTween.MoveTo(props[i].gameObject, args);
        }
    }
    }
