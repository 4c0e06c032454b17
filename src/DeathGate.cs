/*
 * When a Runner-tagged collider enters, after delay seconds it moves moveUp up and moveDown down
 * by moveDistance each, over moveDuration.
 */
using UnityEngine;

public class DeathGate : MonoBehaviour
{
    public Transform moveDown;//往下的
    public Transform moveUp;//往上的

    public float moveDistance = 1.0f;
    public float moveDuration ;

    public float delay = 0.5f;
    private bool _launched = false;

    void OnTriggerEnter(Collider other)
    {
        if (!_launched && other.CompareTag(TagManager.Runner) 
            && moveDown != null && moveUp != null)
        {
            // Set before tweening so that later entries do nothing and the gate runs only once.
            _launched = true;
            Holoville.HOTween.HOTween.To(moveUp, moveDuration, new Holoville.HOTween.TweenParms().Prop("position", new Vector3(0, moveDistance, 0), true).Delay(this.delay));
            Holoville.HOTween.HOTween.To(moveDown, moveDuration, new Holoville.HOTween.TweenParms().Prop("position", new Vector3(0, -moveDistance, 0), true).Delay(this.delay));
        }
    }
}
