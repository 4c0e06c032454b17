/*
 * Rolls a set of balls toward the runner as a hazard. Start works out how many turns a ball makes
 * over the travel distance. When the runner enters the trigger, it shows a warning sign in the UI,
 * plays a warning sound, and tweens every ball by destRelative while spinning it by the matching
 * angle.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class MoveForwardBalls : MonoBehaviour {
    public Transform[] moveObjects;
    public float duration = 10f;
    private float circleCount = 0; 
    public Vector3 destRelative = new Vector3(-10, 0, 0);
	// Use this for initialization
	void Start () 
    {
        if(moveObjects.Length > 0)
        {


            SphereCollider sc = moveObjects[0].GetComponent<SphereCollider>();
            // Turns equal distance divided by circumference; magnitude 10 with radius 0.5 gives 10
            // / 3.1416 ≈ 3.18 turns, about 1146 degrees. The first ball's radius is used for all
            // balls.
            circleCount = destRelative.magnitude / (sc.radius * 3.1415926f * 2);
        }

        
	}
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag(TagManager.Runner))
        {
            GameObject uiRoot = GameObject.Find("UI Root");
            // The warning prefab is added under UI Root at its centre, turned 180 degrees and
            // scaled up 500 times.
            GameObject sign = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/wenzi/warning"));
            sign.transform.localPosition = Vector3.zero;
            sign.transform.localEulerAngles = new Vector3(0, 180, 0);
            sign.transform.localScale = new Vector3(500, 500, 500);
            
            SoundManager.PlayWarningSound();
            for (int i = 0; i < moveObjects.Length; i++)
            {
                // Both properties are relative, and the negative z spin matches the default
                // leftward move, so the balls look as if they roll.
                HOTween.To(moveObjects[i], duration,
                    new TweenParms().Prop("position", destRelative, true)
                    .Prop("rotation", new Vector3(0, 0, - circleCount * 360), true));
            }
	


        }
    }
	
	
}
