/*
 * A monster that, when the runner enters its trigger while it is not moving forward, plays its
 * attack clip and then returns to idle.
 */
using UnityEngine;

public class AttackMonster : SimpleMonster
{
    AnimationState animIdle;
    AnimationState animAttack;

    void Start()
    {
        base.Start();
        animAttack = animation["attack"];
        animIdle = animation["idle"];  
    }

    void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);

        if (other.CompareTag(TagManager.Runner) && animAttack != null)
        {
            if (!this.moveForward)
            {
                animation.CrossFade(animAttack.name);
                if (animIdle != null)
                {
                    // Queued behind the attack, so idle starts only after the attack ends.
                    animation.CrossFadeQueued(animIdle.name);
                }
            }
        }  
    }

}
