/*
 * Shows a tutorial card chosen by index and dismisses it to resume the game. ShowTutorialPanel
 * fades in the background and slides the content container into place. It uses
 * time-scale-independent tweens, so the slide runs whatever the timeScale. A click on the
 * background after at least two real seconds slides the content away and calls
 * GameLogic.OnTutorialResume when that slide completes. The panel is destroyed half a second
 * later.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class TutorialPanel : MonoBehaviour
{
    Transform panelBg;
    Transform contentContainer;
    Transform content;
    Transform tip;

    bool bTest;
    float pauseTimePoint;

    private GameLogic logic;

    /// <summary>
    /// Both arrays are indexed by tutorialId in ShowTutorialPanel, so valid ids are 0 to 6 and the
    /// two arrays must stay the same length.
    /// </summary>
    private string[] contentImgName = new string[7] { "tutorial_1", "tutorial_2", "tutorial_3", "tutorial_4", "tutorial_5", "tutorial_6", "tutorial_7" };
    private string[] tipImgName = new string[7] { "tutorial_tip1", "tutorial_tip2", "tutorial_tip3", "tutorial_tip4", "tutorial_tip5", "tutorial_tip6", "tutorial_tip7" };

 

    void Start()
    {
        InitPanel();
    }

    private void InitPanel()
    {
        panelBg = transform.FindChild("bg");
        UIEventListener.Get(panelBg.gameObject).onClick = OnDisimssClick;

        contentContainer = transform.FindChild("Content");
        content = transform.FindChild("Content/Desp Sprite");
        tip = transform.FindChild("Content/Tip");

        logic = GameObject.FindWithTag(TagManager.GameLogic).transform.GetComponent<GameLogic>();
    }

    public void ShowTutorialPanel(int tutorialId)
    {
        bTest = true;
        // InitPanel runs again here because this can be called right after the panel is
        // instantiated, before Start has run.
        InitPanel();
        // Real time since startup is unaffected by timeScale, so the two-second click lock in
        // OnDisimssClick always counts down.
        pauseTimePoint = Time.realtimeSinceStartup;

        panelBg.GetComponent<TweenAlpha>().Play();
        content.GetComponent<UISprite>().spriteName = contentImgName[tutorialId];
        content.GetComponent<UISprite>().Invalidate(true);
        tip.GetComponent<UISprite>().spriteName = tipImgName[tutorialId];
        tip.GetComponent<UISprite>().Invalidate(true);

        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", new Vector3(0f, -75f, 0f)).
        Ease(EaseType.EaseOutQuad, 2f).
        Delay(0.2f).
        UpdateType(UpdateType.TimeScaleIndependentUpdate);

        // The container moves to y = -75 over 0.3 s, after a 0.2 s delay.
        HOTween.To(contentContainer, 0.3f, parms);
    }

    public void DismissPanel()
    {
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", new Vector3(0f, -1000f, 0f)).
        Ease(EaseType.EaseOutQuad, 1f).OnComplete(OnResumeGame).
        UpdateType(UpdateType.TimeScaleIndependentUpdate);


        HOTween.To(contentContainer, 0.4f, parms);
        panelBg.GetComponent<TweenAlpha>().delay = 0.1f;
        panelBg.GetComponent<TweenAlpha>().PlayReverse();

        StartCoroutine(DismissEx());
    }

    private IEnumerator DismissEx()
    {
        // This wait uses scaled game time, unlike the slide tween.
        yield return new WaitForSeconds(0.5f);
        Destroy(this.gameObject);
    }

    void Update()
    {
      
    }

    public void OnDisimssClick(GameObject go)
    {
        if (Time.realtimeSinceStartup > pauseTimePoint + 2f)
        {
            // Clearing the handler makes the dismissal run only once; clicks within the first two
            // seconds fall through without effect.
            UIEventListener.Get(go).onClick = null;
            DismissPanel();
        }
    }

    private void OnResumeGame()
    {
        logic.OnTutorialResume();
    }
}
