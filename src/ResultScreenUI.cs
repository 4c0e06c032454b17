/*
 * Plays the end-of-run results intro as a timed sequence: Awake finds the screen's objects by
 * name, and Start runs a coroutine that, after a one-second pause, fades in a dark background,
 * then springs the titles and score into place, scales the buttons up and finally flies the stars
 * in. Every animation is a HOTween position or scale tween to fixed coordinates, and Awake makes
 * time-scale-independent updates the default for tweens.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class ResultScreenUI : MonoBehaviour {
  private GameObject blackBg;
  private GameObject bigstar;
  private GameObject smallstar1;
  private GameObject smallstar2;
  private GameObject smallstar3;
  private GameObject smallstar4;
  private GameObject titlefinalscore;
  private GameObject titlecrown;
  private GameObject finalscore;
  private GameObject titlelollipop;
  private GameObject lollipopnumber;
  private GameObject titledistance;
  private GameObject distancenumber;
  private GameObject mainmenubtn;
  private GameObject playbtn;
  private GameObject replaybtn;
  
  // Use this for initialization
  void Awake () {
    Debug.Log("init result scene");
    
    // GameObject.Find only returns active objects, so each of these must be active in the scene
    // when Awake runs, or its later tween fails on a null.
    blackBg = GameObject.Find ("BlackBg");
    titlefinalscore = GameObject.Find("Title Final Score");
    finalscore = GameObject.Find("Final Score");
    titlelollipop = GameObject.Find("Lollipop Title");
    titledistance = GameObject.Find("Distance Title");
    titlecrown = GameObject.Find("Title Crown");
    mainmenubtn = GameObject.Find("MainMenu Button");
    playbtn = GameObject.Find("Play Button");
    replaybtn = GameObject.Find("Replay Button");
    bigstar = GameObject.Find("Star Big");
    smallstar1 = GameObject.Find("Star Small1");
    smallstar2 = GameObject.Find("Star Small2");
    smallstar3 = GameObject.Find("Star Small3");
    smallstar4 = GameObject.Find("Star Small4");

    // This changes HOTween's global default, so tweens created later anywhere, not only here, run
    // independently of Time.timeScale unless they set their own update type.
    HOTween.defUpdateType = UpdateType.TimeScaleIndependentUpdate;
  }
  void Start(){
    StartCoroutine (EnterResultScene());
  }
  // Update is called once per frame
  void Update () {
    
  }
  
  IEnumerator EnterResultScene(){
    // The waits add up: background at 1.0 s, titles at 1.3 s, buttons at 2.1 s and stars at 3.1 s
    // after Start.
    yield return new WaitForSeconds(1f);
    ShowBlackBg ();
    yield return new WaitForSeconds(.3f);
    ShowTitleAndScore ();
    yield return new WaitForSeconds(.8f);
    ShowButtons ();
    yield return new WaitForSeconds(1f);
    ShowStars ();
  }
  void ShowBlackBg(){
    // The TweenAlpha component fades the background while HOTween scales it to full size over 0.2
    // s.
    blackBg.GetComponent<TweenAlpha>().Play();
    TweenParms param1 = new TweenParms ();
    param1.Prop ("localScale", new Vector3 (1,1,1)).Ease (EaseType.EaseOutCubic);
    HOTween.To (blackBg.transform, .2f, param1);

  }
  void ShowTitleAndScore(){

    TweenParms param1 = new TweenParms ();
    // Each title starts 0.1 s after the last, so they land one after another; the crown waits 1 s
    // and bounces in after the rest.
    param1.Prop ("localPosition", new Vector3 (416, 316, 0)).Ease (EaseType.EaseOutElastic);
    HOTween.To (titlefinalscore.transform, .75f, param1);
    
    TweenParms param5 = new TweenParms ();
    param5.Prop ("localPosition", new Vector3 (372, 164, 0)).Ease (EaseType.EaseOutElastic).Delay(.1f);
    HOTween.To (finalscore.transform, .75f, param5);
    
    TweenParms param2 = new TweenParms ();
    param2.Prop ("localPosition", new Vector3 (148, 72, 0)).Ease (EaseType.EaseOutElastic).Delay(.2f);
    HOTween.To (titlelollipop.transform, .75f, param2);
    
    TweenParms param3 = new TweenParms ();
    param3.Prop ("localPosition", new Vector3 (126, -33, 0)).Ease (EaseType.EaseOutElastic).Delay(.3f);
    HOTween.To (titledistance.transform, .75f, param3);
    
    TweenParms param6 = new TweenParms ();
    param6.Prop ("localPosition", new Vector3 (164, 474, 0)).Ease (EaseType.EaseOutBounce).Delay(1f);
    HOTween.To (titlecrown.transform, .5f, param6);
  }
  public void ShowButtons(){
    TweenParms param1 = new TweenParms ();
    // All three buttons scale up to full size with a 0.1 s stagger, so they must begin smaller in
    // the scene for the elastic effect to show.
    param1.Prop ("localScale", new Vector3 (1,1,1)).Ease (EaseType.EaseOutElastic);
    HOTween.To (mainmenubtn.transform, .9f, param1);
    
    TweenParms param2 = new TweenParms ();
    param2.Prop ("localScale", new Vector3 (1,1,1)).Ease (EaseType.EaseOutElastic).Delay(0.1f);
    HOTween.To (playbtn.transform, .9f, param2);
    
    TweenParms param3 = new TweenParms ();
    param3.Prop ("localScale", new Vector3 (1,1,1)).Ease (EaseType.EaseOutElastic).Delay(0.2f);
    HOTween.To (replaybtn.transform, .9f, param3);
  }
  public void ShowStars(){
    TweenParms param1 = new TweenParms ();
    // The big star moves first and the four small ones follow 0.05 s apart, each to its own fixed
    // position.
    param1.Prop ("localPosition", new Vector3 (636, 424, 0)).Ease (EaseType.EaseOutBack);
    HOTween.To (bigstar.transform, .5f, param1);
    
    TweenParms param2 = new TweenParms ();
    param2.Prop ("localPosition", new Vector3 (728, 415, 0)).Ease (EaseType.EaseOutBack).Delay(0.05f);
    HOTween.To (smallstar1.transform, .5f, param2);
    
    TweenParms param3 = new TweenParms ();
    param3.Prop ("localPosition", new Vector3 (802, 384, 0)).Ease (EaseType.EaseOutBack).Delay(0.1f);
    HOTween.To (smallstar2.transform, .5f, param3);
    
    TweenParms param4 = new TweenParms ();
    param4.Prop ("localPosition", new Vector3 (833, 438, 0)).Ease (EaseType.EaseOutBack).Delay(0.15f);
    HOTween.To (smallstar3.transform, .5f, param4);
    
    TweenParms param8 = new TweenParms ();
    param8.Prop ("localPosition", new Vector3 (831, 292, 0)).Ease (EaseType.EaseOutBack).Delay(0.2f);
    HOTween.To (smallstar4.transform, .5f, param8);
  }
}
