/*
 * Animates a gift pack panel in, then removes it when either of its buttons is pressed. ShowPanel
 * fades in the background and slides the content to x -60. It then plays a squash-and-stretch
 * scale sequence and a rotation wobble on the button together, and finally starts an endless
 * pulse. DismissPanel slides the content off upward, fades the background out and destroys the
 * panel once the slide ends. DismissPanel needs bg and contentPanel, which are set by Start or by
 * ShowPanel's coroutine.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class GiftPackPanel : MonoBehaviour {
	
	public int iGiftType;
	
	Transform bg;
	Transform contentPanel;
	Transform button;
	Transform closeBtn;
	
	// Use this for initialization
	void Start () {
		// The same children are looked up again in ShowPanelEx, so dismissal works whether Start
		// or ShowPanel runs first.
		bg = transform.FindChild("bg");
		contentPanel = transform.FindChild("ShouChong");
		button = transform.FindChild("ShouChong/Button");
		closeBtn = transform.FindChild("ShouChong/Close Button");
	}
	
	public void ShowPanel() {
		StartCoroutine(ShowPanelEx());
	}
	
	IEnumerator ShowPanelEx() {
		// Repeating the lookups here lets ShowPanel work even when it is called before Start has
		// run, for example in the same frame the panel is instantiated.
		bg = transform.FindChild("bg");
		contentPanel = transform.FindChild("ShouChong");
		button = transform.FindChild("ShouChong/Button");
		UIEventListener.Get(button.gameObject).onClick = OnButtonClick;
		closeBtn = transform.FindChild("ShouChong/Close Button");
		UIEventListener.Get(closeBtn.gameObject).onClick = OnCloseBtnClick;
		closeBtn = transform.FindChild("ShouChong/Close Button");
		UIEventListener.Get(closeBtn.gameObject).onClick = OnCloseBtnClick;
		
		
		// Plays the background's fade tween forward; DismissPanel later plays the same component
		// in reverse.
		bg.GetComponent<TweenAlpha>().Play();

		TweenParms param =new TweenParms();
		// The slide-in starts after 0.2 s and lasts 0.3 s, so it finishes at about 0.5 s. The 0.6
		// s wait below begins the button effects just after it lands.
		param.Prop("localPosition",new Vector3(-60f,0f, 0f),false).Ease(EaseType.EaseOutBack, 1.4f).Delay(0.2f).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate);
		Tweener myTween = Holoville.HOTween.HOTween.To(contentPanel,0.3f,param);


		yield return new WaitForSeconds(0.6f);
		TweenParms param1 = new TweenParms();
		// Seven linear scale steps: wide (1.2, 0.9), then (1, 0.9), then tall (0.8, 1.25), then
		// smaller swings until scale returns to 1. The durations add up to 0.515 s.
		param1.Prop("localScale",new Vector3(1.2f,0.9f,1f),false).Ease(EaseType.Linear);
		
		TweenParms param2 = new TweenParms();
		param2.Prop("localScale",new Vector3(1f,0.9f,1f),false).Ease(EaseType.Linear);
		
		TweenParms param3 = new TweenParms();
		param3.Prop("localScale",new Vector3(0.8f,1.25f,1f),false).Ease(EaseType.Linear);
		
		TweenParms param4 = new TweenParms();
		param4.Prop("localScale",new Vector3(1.1f,0.9f,1f),false).Ease(EaseType.Linear);

		TweenParms param5 = new TweenParms();
		param5.Prop("localScale",new Vector3(0.95f,1.05f,1f),false).Ease(EaseType.Linear);
		
		TweenParms param6 = new TweenParms();
		param6.Prop("localScale",new Vector3(1.05f,0.95f,1f),false).Ease(EaseType.Linear);
		
		TweenParms param7 = new TweenParms();
		param7.Prop("localScale",new Vector3(1f,1f,1f),false).Ease(EaseType.Linear);
		
		// Both sequences are started without waiting, so the scale bounce and the rotation wobble
		// play at the same time. These tweens, and the WaitForSeconds delays, follow
		// Time.timeScale.
		Sequence sequence2 = new Sequence();
		sequence2.Append(Holoville.HOTween.HOTween.To(button,0.115f,param1));
		sequence2.Append(Holoville.HOTween.HOTween.To(button,0.07f,param2));
		sequence2.Append(Holoville.HOTween.HOTween.To(button,0.05f,param3));
		sequence2.Append(Holoville.HOTween.HOTween.To(button,0.05f,param4));
		sequence2.Append(Holoville.HOTween.HOTween.To(button,0.07f,param5));
		sequence2.Append(Holoville.HOTween.HOTween.To(button,0.08f,param6));
		sequence2.Append(Holoville.HOTween.HOTween.To(button,0.08f,param7));
		sequence2.Play();
	
		
		TweenParms param12 = new TweenParms();
		// Ten rotation steps around z alternate 4, 0, -5, 0, 4, 0, -3, 0, 2, 0. The durations add
		// up to 0.54 s, and the button ends upright.
		param12.Prop("rotation",new Vector3(0f,0f,4f),false).Ease(EaseType.Linear);
		
		TweenParms param22 = new TweenParms();
		param22.Prop("rotation",new Vector3(0f,0f,0f),false).Ease(EaseType.Linear);
		
		TweenParms param32 = new TweenParms();
		param32.Prop("rotation",new Vector3(0f,0f,-5f),false).Ease(EaseType.Linear);
		
		TweenParms param42 = new TweenParms();
		param42.Prop("rotation",new Vector3(0f,0f,0f),false).Ease(EaseType.Linear);
		
		TweenParms param52 = new TweenParms();
		param52.Prop("rotation",new Vector3(0f,0f,4f),false).Ease(EaseType.Linear);
		
		TweenParms param62 = new TweenParms();
		param62.Prop("rotation",new Vector3(0f,0f,0f),false).Ease(EaseType.Linear);
		
		TweenParms param72 = new TweenParms();
		param72.Prop("rotation",new Vector3(0f,0f,-3f),false).Ease(EaseType.Linear);
		
		TweenParms param82 = new TweenParms();
		param82.Prop("rotation",new Vector3(0f,0f,0f),false).Ease(EaseType.Linear);
		
		TweenParms param92 = new TweenParms();
		param92.Prop("rotation",new Vector3(0f,0f,2f),false).Ease(EaseType.Linear);
		
		TweenParms param102 = new TweenParms();
		param102.Prop("rotation",new Vector3(0f,0f,0f),false).Ease(EaseType.Linear);
		
		Sequence sequence3 = new Sequence();
		sequence3.Append(Holoville.HOTween.HOTween.To(button,0.05f,param12));
		sequence3.Append(Holoville.HOTween.HOTween.To(button,0.05f,param22));
		sequence3.Append(Holoville.HOTween.HOTween.To(button,0.03f,param32));
		sequence3.Append(Holoville.HOTween.HOTween.To(button,0.05f,param42));
		sequence3.Append(Holoville.HOTween.HOTween.To(button,0.05f,param52));
		sequence3.Append(Holoville.HOTween.HOTween.To(button,0.05f,param62));
		sequence3.Append(Holoville.HOTween.HOTween.To(button,0.07f,param72));
		sequence3.Append(Holoville.HOTween.HOTween.To(button,0.07f,param82));
		sequence3.Append(Holoville.HOTween.HOTween.To(button,0.06f,param92));
		sequence3.Append(Holoville.HOTween.HOTween.To(button,0.06f,param102));
		sequence3.Play();
		
		

		// Waits until both roughly half-second sequences have finished before starting the idle
		// pulse.
		yield return new WaitForSeconds(1.2f);
		TweenParms paramx1 = new TweenParms();
		// Loops(-1) repeats forever, and YoyoInverse swings back and forth between the current
		// scale and (1.02, 1.03). Each leg takes 0.6 s, and the first begins after a 0.7 s delay.
		paramx1.Prop("localScale",new Vector3(1.02f,1.03f,1f),false).Ease(EaseType.Linear).Loops(-1,LoopType.YoyoInverse).Delay(0.7f);
		Tweener myTweenx = Holoville.HOTween.HOTween.To(button,0.6f,paramx1);
	}
	
	public void OnCloseBtnClick(GameObject closebutton){
		DismissPanel();
	}
	
	public void DismissPanel(){
		TweenParms parms = new TweenParms();
		// The upward slide targets y 1050, waits 0.2 s and then runs for 0.4 s, so it ends 0.6 s
		// after the call.
		parms.Prop("localPosition",new Vector3(-60f, 1050f, 0f),false).Ease(EaseType.EaseOutBack, 1f).Delay(0.2f).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate);
		Tweener myTween = Holoville.HOTween.HOTween.To(contentPanel, 0.4f, parms);
		
		// The 0.2 s delay lines the background fade-out up with the content slide's own delay.
		bg.GetComponent<TweenAlpha>().delay = 0.2f;
		bg.GetComponent<TweenAlpha>().PlayReverse();
		
		StartCoroutine(DismissEx());
	}
	
	IEnumerator DismissEx() {
		// 0.6 s matches the slide's 0.2 s delay plus its 0.4 s duration, so the object is
		// destroyed right as the content leaves view.
		yield return new WaitForSeconds(0.6f);
		Destroy(gameObject);
	}

	/// <summary>
	/// The main button dismisses the panel exactly as the close button does.
	/// </summary>
	void OnButtonClick(GameObject button) {
		DismissPanel();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
