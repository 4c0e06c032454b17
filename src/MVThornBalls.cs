/*
 * Raises or lowers each thorn ball in moveObjects by moveDistance when the runner first enters
 * this trigger, starting each ball's tween in turn after the previous one.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// 按时间顺序上下移动地刺球移动。
/// </summary>
public class MVThornBalls : MonoBehaviour
{
    public Transform[] moveObjects;

    public float interval = 0.5f;

    public float moveDuration = 0.5f;

    public float moveDistance = 1f;

    public bool directionUp = true;

    /// <summary>
    /// One-shot guard, so only the runner's first entry starts the tweens.
    /// </summary>
    private bool _launched = false;

    void OnTriggerEnter(Collider other)
    {
        if(!_launched && other.CompareTag(TagManager.Runner) && moveObjects != null && moveObjects.Length > 0)
        {
            _launched = true;
            // Sign for the vertical offset: +1 moves up and -1 moves down.
            int dir = directionUp ? 1 : -1;
            for (int i = 0;i < moveObjects.Length; i ++ )
            {
                if(moveObjects[i] != null)
                {
                    // The move is relative to each ball's current position; with interval 0.5,
                    // balls 0, 1 and 2 start at 0, 0.5 and 1.0 seconds.
                    HOTween.To(moveObjects[i], moveDuration,
                        new TweenParms().Prop("position", new Vector3(0, moveDistance * dir, 0), true)
                        .Delay(interval * i));
                }
            }
        }
    }

    private void OnComplete(TweenEvent e)
    {
        if (e.parms != null)
        {
            Transform t = (Transform)e.parms[0];
            t.animation.Play("thornball attackB");
        }
    }
   

}
