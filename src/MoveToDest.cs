/*
 * Sends a single ball from its current position to dest when the runner enters the trigger. Its z
 * rotation is tweened by as many full turns as rolling that distance takes, so the ball appears to
 * roll there.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class MoveToDest : MonoBehaviour {

    public Transform moveObject;
    public Transform dest;
    public float duration = 0.5f;
    public float delay = 0.15f;

    // Use this for initialization
    private bool _launched = false;
    /// <summary>
    /// Worked out once in Start from the start-to-dest distance; it stays 0 if dest or moveObject
    /// is unassigned.
    /// </summary>
    private float circleCount = 0;
    void Start()
    {
        if(dest != null&& moveObject != null)
        {
           Vector3 d = dest.position - moveObject.position;
           
           SphereCollider sc = moveObject.GetComponent<SphereCollider>();
           // The number of turns is based on the distance the ball travels from its own position
           // to dest.
           circleCount = d.magnitude / (sc.radius * 3.1415926f * 2);
        }

    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Runner))
        {
            if(moveObject != null)
            {
                // Position goes to dest's world position (not relative), while rotation is
                // relative; a distance of 6.28 with radius 1 gives one turn, 360 degrees.
                HOTween.To(moveObject, duration,
                       new TweenParms().Prop("position", dest.position, false)
                       .Prop("rotation", new Vector3(0, 0, circleCount * 360 ), true)
                       .Delay(delay)
                           );
            }
        }
    }
}
