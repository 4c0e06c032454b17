/*
 * Lifts this object by moveUpDistance after a short delay the first time the runner enters its
 * trigger.
 */
using UnityEngine;
using Holoville.HOTween;

public class MoveUpBalls : MonoBehaviour {

    public float duration = 0.5f;
    public float delay = 0.15f;
    public float moveUpDistance = 0.5f;
    bool _launched = false;
    void OnTriggerEnter(Collider other)
    {
        if(!_launched && other.CompareTag(TagManager.Runner) )
        {
            _launched = true;
            // Relative move up on y; the _launched guard makes later entries do nothing.
            HOTween.To(transform, duration,
                       new TweenParms().Prop("position", new Vector3(0, moveUpDistance, 0), true)
                       .Delay(delay)
                           );
           
        }
    }
	
}
