using UnityEngine;

public class Gachmachine : MonoBehaviour 
{
    private AnimationState idle = null;
    private AnimationState chongji = null;

    bool isInGacha = false;
	// Use this for initialization
	void Start () 
    {
        idle = animation["idle"];
        chongji = animation["choujiang"];
	}

    public void PlayIdle()
    {
        animation.Play(idle.name);
    }

    public void PlayGacha()
    {
        animation.Play(chongji.name);
    }

    public bool IsGachaRunning()
    {
        return isInGacha;
    }

	// Update is called once per frame
	void Update () 
    {
        if (animation.IsPlaying(chongji.name))
        {
            isInGacha = true;
        }
        else
        {
            isInGacha = false;
        }

	}
}
