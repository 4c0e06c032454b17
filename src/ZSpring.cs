using UnityEngine;
using Vectrosity;
using PathologicalGames;

public class ZSpring : MonoBehaviour {

    /// <summary>
    /// Set whether the runner should be orientated to path while bounce.
    /// Enable this if the runner is RollOver and should orientated to parabola path.
    /// Disable this if the runner donot need RollOver but spirt toward.
    /// </summary>
    public bool orientToPath;

    public Transform dest;

    public float springHeight;

    public float springDuration;
    public GameObject particle;
    public RollOverType rollOverType;
    public Holoville.HOTween.EaseType easyType;
    public CameraTrickMethord cameraTrickType;
    private AnimationState animExpansion = null;
	// Use this for initialization
	void Start () 
    {
        // This requires a clip named "Take 001"; any collision replays it.
        animExpansion = animation["Take 001"];
        animExpansion.wrapMode = WrapMode.Once;
	}
	
    void OnCollisionEnter(Collision other)
    {
        animation.Play(animExpansion.name);

    }

	void OnTriggerEnter(Collider other )
	{
        if(other.CompareTag(TagManager.Runner))
        {
            animation.Play(animExpansion.name);
            GameObject go = (GameObject)Instantiate(Resources.Load ("Props/mogu_lizi", typeof(GameObject)));
            go.transform.parent = transform;
            go.transform.localPosition = new Vector3(0, 0.15f, 0 );
            go.transform.localEulerAngles = new Vector3(0, 0, 0);
            go.transform.localScale = new Vector3(1, 1, 1);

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

    /// <summary>
    /// Retrieve the roll over name associate with rollOverType.
    /// </summary>
    /// <returns>The roll over name.</returns>
    public string GetRollOverName()
    {
        int index = (int)rollOverType;
        // Out-of-range types fall back to the first name; negative enum values are not guarded.
        if (index < AnimController.rollOverName.Length)
        {
            return AnimController.rollOverName[index];
        }
        else
        {
            return AnimController.rollOverName[0];
        }
    }

    /// <summary>
    /// Retrieve the camera effect trick name associate with cameraTrickType.
    /// </summary>
    /// <returns>The camera trick name.</returns>
    public string GetCameraTrickName()
    {
        int index = (int) cameraTrickType;
        // An unknown trick type yields an empty name.
        if (index < CameraTrick.trickName.Length)
        {
            return CameraTrick.trickName[index];
        }
        else
        {
            return string.Empty;
        }
    }
}
