/*
 * Caches the "rotate" and "idle" states of this object's legacy Animation at Start, plays "rotate"
 * on request, and each frame records whether "rotate" is still playing.
 */
using UnityEngine;

public class GachMachineToggle : MonoBehaviour {

    private AnimationState rotate = null;
    private AnimationState idle = null;
    bool isInGacha = false;
	// Use this for initialization
	void Start () {
        rotate = animation["rotate"];
        idle = animation["idle"];
	}
    public void PlayRotate()
    {
        animation.Play(rotate.name);
    }
	// Update is called once per frame
	void Update () {
        if (animation != null && animation.IsPlaying(rotate.name))
        {
            isInGacha = true;
        }
        else
        {
            isInGacha = false;
        }
	}
}
