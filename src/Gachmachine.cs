/*
 * Switches a legacy Animation between its "idle" and "choujiang" clips on request and re-samples
 * every frame whether "choujiang" is playing, which IsGachaRunning reports.
 */
using UnityEngine;

public class Gachmachine : MonoBehaviour 
{
    private AnimationState idle = null;
    private AnimationState choujiang = null;

    bool isInGacha = false;
	// Use this for initialization
	void Start () 
    {
        idle = animation["idle"];
        choujiang = animation["choujiang"];
	}

    public void PlayIdle()
    {
        animation.Play(idle.name);
    }

    public void PlayGacha()
    {
        animation.Play(choujiang.name);
    }

    public bool IsGachaRunning()
    {
        // Can lag by up to one frame, since the flag changes only in Update and not in PlayGacha
        // or PlayIdle.
        return isInGacha;
    }

	// Update is called once per frame
	void Update () 
    {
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
