/*
 * Keeps a character cycling through randomly chosen idle clips: each clip is set to play once, and
 * Update picks another whenever the current one has stopped. A delayed coroutine activates the
 * bodies objects and plays the starting clip.
 */
using UnityEngine;
using System.Collections;

public class IdleController : MonoBehaviour 
{
    string lastAnim;
    AnimationState idled;
    AnimationState drop;
    public GameObject[] bodies;
    bool bShowed = false;
	// Use this for initialization
	void Start () 
    {
        lastAnim = "idle B";
        drop = animation[lastAnim];
	}

    IEnumerator ShowPlayer()
    {
        yield return new WaitForSeconds(1.0f);
        lastAnim = drop.name;
        for (int i = 0; i < bodies.Length; i++ )
        {
            bodies[i].SetActive(true);
        }
        animation.Play(drop.name);
    }

	// Update is called once per frame
	void Update () 
    {
        // Only names containing "idle" trigger a new pick, so a non-idle name in lastAnim halts
        // the cycle.
        if (lastAnim != null && lastAnim.Contains("idle"))
        {
            if (!animation.IsPlaying(lastAnim))
            {
                PlayIdle();
            }
        }
	}

    protected void PlayIdle()
    {
        string[] idles = null;
        if (GameState.iCurrentCharacter == 0)
            idles = new string[]{ "idle B", "idle A01", "idle D04" };
        else
            idles = new string[]{ "idle A01", "idle B02", "idle C03", "idle D04",
                                       "idle A", "idle C", "idle D", "idle E", "idle F"};
        // Integer Random.Range excludes its upper bound, so with nine names the index runs 0 to 8.
        int index = Random.Range(0, idles.Length);
        lastAnim = idles[index];
        animation.CrossFade(lastAnim);
        
        idled = animation[lastAnim];
        // Once makes the clip stop at its end, which lets Update see it not playing and choose the
        // next.
        idled.wrapMode = WrapMode.Once;

    }

}
