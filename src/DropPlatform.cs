/*
 * When a Runner-tagged collider enters, starts a looping shake animation if one exists and, after
 * delay, eases the platform to y -2 over moveDuration.
 */
using UnityEngine;

public class DropPlatform : MonoBehaviour
{
    public float moveDuration = 1f;
    public float delay = 0.25f;

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag(TagManager.Runner))
        {
            OnTriggerStart();

            iTween.MoveTo(this.gameObject, iTween.Hash("time", moveDuration, "delay", delay, "y", -2, "easetype", iTween.EaseType.easeInSine));
        }
    }

    void OnTriggerStart()
    {
        // Objects with no Animation or no shake clip simply drop.
        if (animation != null && animation["shake"] != null)
        {
            AnimationState animShake = animation["shake"];
            animShake.wrapMode = WrapMode.Loop;
            animation.Play(animShake.name);
        }
    }
}
