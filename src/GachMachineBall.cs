/*
 * Plays this object's "choujiang" animation on request and re-samples every frame whether it is
 * still playing, exposing that as a running flag.
 */
using UnityEngine;

public class GachMachineBall : MonoBehaviour {

    private AnimationState choujiang = null;
    private AnimationState idle = null;
    bool isInGacha = false;
	// Use this for initialization
	void Start () {
        choujiang = animation["choujiang"];
        idle = animation["idle"];
	}

    public void PlayCacha()
    {

        animation.Play(choujiang.name);
       
    }

    public bool IsGachaRunning()
    {
        // Holds the value from this component's last Update, so just after PlayCacha it can still
        // read false.
        return isInGacha;
    }

	// Update is called once per frame
	void Update () {
        if (animation.IsPlaying(choujiang.name))
        {
            isInGacha = true;
        }
        else
        {
            isInGacha = false;
        }
	}
}
