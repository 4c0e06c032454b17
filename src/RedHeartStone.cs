using UnityEngine;
using PathologicalGames;

public class RedHeartStone : MonoBehaviour 
{

	// Use this for initialization
	private AnimationState animOpen = null ; 
    void Start()
    {
        // This needs a clip named "Take 001"; the open animation plays on each runner entry.
        animOpen = animation["Take 001"];
    }
	// Update is called once per frame
	void Update () 
	{
		
	}	
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag(TagManager.Runner))
        {
            if(animOpen != null)
            {
                 animation.Play(animOpen.name);
            }

        }
    }



}
