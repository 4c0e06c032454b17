/*
 * Starts an endless linear scale pulse on its own transform as soon as the object starts, with
 * scale, duration and start delay set from the inspector.
 */
using UnityEngine;
using Holoville.HOTween;

public class AnimButton : MonoBehaviour
{
	public float scalex = 1.05f;
	public float scaley = 1.07f;
	public float duration = 0.5f;
	public float delay = 0.2f;

	void Start()
	{
		AnimateButton();
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	void AnimateButton()
	{
		TweenParms parms = new TweenParms();
		// The false makes the target scale absolute. Loops(-1) repeats forever, and each loop
		// plays back towards the start scale.
		parms.Prop("localScale",new Vector3(scalex,scaley,1f),false).Delay(delay).Ease(EaseType.Linear).Loops(-1,LoopType.YoyoInverse);
		HOTween.To(transform,duration,parms);
	}
}
