/*
 * Adds a blossom animation to a spring, which it extends, played when the runner collides. At load
 * it also gives each flower one of three random yaw angles, so the flowers are not all turned the
 * same way.
 */
using UnityEngine;

public class SpringFlower : Spring
{
    AnimationState animBlossom = null;
	// Use this for initialization
	void Awake () 
    {
        animBlossom = animation["open"] ;
        // Plays the "open" state once at three times normal speed.
        animBlossom.wrapMode = WrapMode.Once;
        animBlossom.speed = 3f;
        // The upper bound is exclusive, so the result is 0, 1 or 2, which maps to a yaw of 110,
        // 145 or 180 degrees.
        int random = Random.Range(0, 3);
        if (random == 0)
        {
            transform.localEulerAngles = new Vector3(0, 110, 0);
        }
        else if (random == 1)
        {
            transform.localEulerAngles = new Vector3(0, 145, 0);
        }
        else if (random == 2)
        {
            transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        
	}

    void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag(TagManager.Runner) )
        {
            animation.CrossFade(animBlossom.name);
        }
    }
	
}
