/*
 * Plays a squash or expand animation on a bouncy prop when it is hit. When the runner enters the
 * trigger, it also spawns a particle prefab on top, turns on an optional particle object and plays
 * a hit sound.
 */
using UnityEngine;

public class Mushroom : MonoBehaviour {

	/// <summary>
	/// Stays null when the object has no Animation component, and then both handlers do nothing.
	/// </summary>
	private AnimationState animExpansion = null ;  
    public string AnimExpansionName = "Take 001";
	// Use this for initialization
    public int idInGroup = -1;
	void Start () 
    {
        if (GetComponent<Animation>() != null)
	    {

            animExpansion = animation[AnimExpansionName] ;
            // Plays the state once per hit at normal speed; each hit restarts it.
            animExpansion.wrapMode = WrapMode.Once ;
            animExpansion.speed =  1f ;

            
	    
	    }
	}



    public GameObject particle;

	void OnCollisionEnter(Collision other )
	{
        if (animExpansion != null)
	    {
            // Any collision replays the animation, whatever the other collider's tag.
            animation.Play(animExpansion.name);
	    }
		
	}

    public GameObject startGo;
	void OnTriggerEnter(Collider other )
	{
        if (animExpansion != null && other.CompareTag(TagManager.Runner))
	    {
            animation.Play(animExpansion.name);
            // Spawns a new particle instance as a child on each runner entry, 0.15 above the
            // prop's origin with a neutral rotation and scale.
            GameObject go = (GameObject)Instantiate(Resources.Load ("Props/mogu_lizi", typeof(GameObject)));
            go.transform.parent = transform;
            go.transform.localPosition = new Vector3(0, 0.15f, 0 );
            go.transform.localEulerAngles = new Vector3(0, 0, 0);
            go.transform.localScale = new Vector3(1, 1, 1);

            if(particle != null)
            {
                particle.SetActive(true);
            }

            // An object named "zhentou" gets the pillow sound; every other name gets the mushroom
            // sound.
            if (this.name == "zhentou")
            {
                SoundManager.PlayHitPillow();
            }
            else
            {
                SoundManager.PlayHitMushroom();
            }
            
        }
    }
}
