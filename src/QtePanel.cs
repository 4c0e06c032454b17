/*
 * Runs a quick-time arrow challenge. setQteLevel must come first: it builds one arrow per step and
 * a random left/right sequence. ShowTitleAnimation plays the entry, then timed Invokes swap the
 * platform and spawn the enemy at 2.5 s and reveal the progress bar and buttons at 3 s.
 * FixedUpdate drains the bar over progressDuration. The button handlers check each tap against the
 * sequence at iCurrentIdx. A wrong tap sends play back to the first arrow. Finishing the sequence
 * or running out of time fades the mask and leaves the mode 2.5 s later. bCompleteOnce makes sure
 * only one of these endings is scheduled.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class QtePanel : MonoBehaviour 
{
	private static int NORMAL_STATE = 0;
	private static int PRESS_RIGHT_STATE = 1;
	private static int PRESS_WRONG_STATE = 2;
	private static int PRESSED_RIGHT_STATE = 3;
	private static int PRESSED_WRONG_STATE = 4;

	private Transform titleGroup;
	private Transform title;

	private Transform progressGroup;
	private Transform progressFore;
	private Transform progressIndicator;
	private UISprite foreSprite;

	private Transform arrowGroup;
	private GameObject[] arrows;

	private Transform leftButton;
	private Transform rightButton;

	private Transform entrygroup;
	private Transform bossKuang;
	private Transform monsterSprite;

	private int[] qteSequence;
	private int iLevel; 
	private int iCurrentIdx;

	private bool bPressRight;
	private bool bPressComplete;

	private Transform mask;
	private TweenAlpha alphaTween;

	private GameObject emeny;

    private QteDuhuane duhuane;

	private float progressDuration = 5f;
	private float timer;
	private Vector3 indicatorVec = Vector3.zero;
	private bool bProgressStart;

	private bool bCompleteOnce;

	// Use this for initialization
	void Awake () 
	{
		// Every child looked up here must exist in the panel's hierarchy, or the next lookups fail
		// with a null reference.
		titleGroup = transform.FindChild("Title Group");
		title = titleGroup.FindChild("Sprite");

		progressGroup = transform.FindChild("Progress Group");
		progressFore = progressGroup.FindChild("back/Fore");
		progressIndicator = progressGroup.FindChild("Indicator");
		foreSprite = progressFore.GetComponent<UISprite>();

		arrowGroup = transform.FindChild("Arrow Group");
		leftButton = transform.FindChild("Left Button");
		rightButton = transform.FindChild("Right Button");

		UIEventListener.Get(leftButton.gameObject).onClick = OnLeftArrowClick;
		UIEventListener.Get(rightButton.gameObject).onClick = OnRightArrowClick;

		mask = transform.FindChild("Mask");
		
		alphaTween = mask.GetComponent<TweenAlpha>();
		// The mask tween stays off until ShowHideMask turns it on.
		alphaTween.enabled = false;

		entrygroup = transform.FindChild("Entry Group");
		bossKuang = entrygroup.FindChild("Kuang");
		monsterSprite = entrygroup.FindChild("monster");

		iCurrentIdx = 0;
		bPressRight = false;
		bPressComplete = false;

		// Only the title and entry art show at first. ShowProgress reveals the rest.
		progressGroup.gameObject.SetActive(false);
		arrowGroup.gameObject.SetActive(false);
		leftButton.gameObject.SetActive(false);
		rightButton.gameObject.SetActive(false);
	}
	
	public void setQteLevel(int level)
	{
		qteSequence = new int[level];
		arrows = new GameObject[level];

		// The arrows are 60 apart and centred on 0. Level 4 gives totalWidth 180 and x positions
		// -90, -30, 30, 90.
		int totalWidth = 60*(level-1);
		for(int i = 0; i < level; i++)
		{
			GameObject prefab = (GameObject)Resources.Load("UI/Qte/Qte Arrow");
			arrows[i] = NGUITools.AddChild(arrowGroup.gameObject, prefab);
			prefab = null;
			float posx = -totalWidth/2 + 60 * i;

			arrows[i].transform.localPosition = new Vector3(posx, 0f ,0f);
		}

		// iLevel has to be set before GenerateSequence, because that loop runs to iLevel.
		this.iLevel = level;

		GenerateSequence();
	}

	public void ShowTitleAnimation()
	{
		SoundManager.PlaySfxQteWarning();

		HOTween.To(bossKuang, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f,0f,0f)).Ease(EaseType.EaseOutBack));
		HOTween.To(monsterSprite, 0.5f, new TweenParms().Prop("localPosition", new Vector3(257f,0f,0f)).Ease(EaseType.EaseOutBack).Delay(0.3f));

		StartCoroutine(ShowHideMask(2f));

		// With the mask fading in at 2 s, the platform swap at 2.5 s and the bar at 3 s happen
		// while the mask covers the screen.
		Invoke("ReplacePlatform",2.5f);
		Invoke("ShowProgress",3f);
	}

	void ReplacePlatform()
	{
		Runner runner = GameObject.FindGameObjectWithTag(TagManager.Runner).GetComponent<Runner>();
		// Making the runner kinematic stops physics from moving it during the challenge.
		runner.rigidbody.isKinematic = true;
		GameEventManager.TriggerReplacePlatform();

		Object prefab = Resources.Load("Enemies/dhe");
		// The spawned enemy is kept in emeny so AttackEnmey can hurt it and ExitQteMode can
		// destroy it.
		emeny = (GameObject)Instantiate(prefab);
		prefab = null;
	}

	void ShowProgress()
	{
		progressGroup.gameObject.SetActive(true);
		leftButton.gameObject.SetActive(true);
		rightButton.gameObject.SetActive(true);
		arrowGroup.gameObject.SetActive(true);

		timer = 0f;
		bProgressStart = true;
	}

	/// <summary>
	/// bProgressStart is set only by ShowProgress, so the timer does not run before the bar is
	/// visible.
	/// </summary>
	void FixedUpdate()
	{
		if(bProgressStart)
		{
			timer += Time.fixedDeltaTime;
			if(timer  >= progressDuration)
			{
				foreSprite.fillAmount = 0;
				// The timer keeps running past the limit, so this guard schedules the timeout exit
				// once. A successful finish also sets it, which stops a later timeout from firing
				// a second exit.
				if(!bCompleteOnce)
				{
					StartCoroutine(ShowHideMask(1.5f));
					Invoke("ExitQteMode", 2.5f);
					bCompleteOnce = true;
				}
			}
			else
			{
				foreSprite.fillAmount = 1-timer/progressDuration;

				indicatorVec = progressIndicator.localPosition;
				// The indicator slides from x 76 to -120 as the bar empties. At 2.5 s of 5, fill
				// is 0.5 and x is 76 - 98 = -22.
				indicatorVec.x = 76 - 196f*timer/progressDuration;
				progressIndicator.localPosition= indicatorVec;
			}
		}
	}

	void GenerateSequence()
	{
		for(int i = 0; i < iLevel; i++)
		{
			// The int overload excludes the upper bound, so each step is 0 (left button) or 1
			// (right button).
			qteSequence[i] = Random.Range(0,2);
			Debug.Log("qte sequence "+i+" is "+qteSequence[i]);
			UpdateArrow(i, NORMAL_STATE);
		}

	}

	/// <summary>
	/// Sets the arrow at idx to its left or right sprite for the given state. The two press states
	/// also spawn a GUANG1 effect and a copy of the arrow that grows and fades over it.
	/// </summary>
	void UpdateArrow(int idx, int state)
	{
		if(arrows != null)
		{
			string currentName = string.Empty;
			bool bLeft = true;
			if(qteSequence[idx] == 1)
			{
				bLeft = false;
			}

			UISprite arrowSprite = arrows[idx].GetComponent<UISprite>();

			if(state == NORMAL_STATE)
			{
				arrowSprite.spriteName = bLeft ? "qte_l_normal" : "qte_r_normal";
			}
			else if(state == PRESS_RIGHT_STATE)
			{
				arrowSprite.spriteName = bLeft ? "qte_l_right_p" : "qte_r_right_p";
			}
			else if(state == PRESS_WRONG_STATE)
			{
				arrowSprite.spriteName = bLeft ? "qte_l_wrong" : "qte_r_wrong";
			}

			// The sprite is sized to its atlas pixel size, so switching between differently sized
			// sprites does not stretch them.
			int width = arrowSprite.GetAtlasSprite().width;
			int height = arrowSprite.GetAtlasSprite().height;
			arrowSprite.SetDimensions(width, height);

			currentName = arrowSprite.spriteName;

			if(state == PRESS_RIGHT_STATE || state == PRESS_WRONG_STATE)
			{
				GameObject prefab = (GameObject)Resources.Load("GUANG1");
				GameObject obj = NGUITools.AddChild(arrowGroup.gameObject, prefab);
				prefab = null;

				obj.transform.localPosition = arrows[idx].transform.localPosition;

				GameObject arrowPrefab = (GameObject)Resources.Load("UI/Qte/Qte Arrow");
				GameObject fadeArrow = NGUITools.AddChild(arrowGroup.gameObject, arrowPrefab);
				arrowPrefab = null;

				Debug.Log("arrow sprite name"+currentName);
				UISprite fadeSprite = fadeArrow.GetComponent<UISprite>();
				fadeSprite.spriteName = currentName;
				int fadeWidth = fadeSprite.GetAtlasSprite().width;
				int fadeHeight = fadeSprite.GetAtlasSprite().height;
				fadeSprite.SetDimensions(fadeWidth, fadeHeight);
				fadeArrow.transform.localPosition = arrows[idx].transform.localPosition;

				// The copy grows from 1x to 3x over 0.3 s while fading from opaque to clear over
				// 0.4 s, both after a 0.1 s delay.
				TweenScale scaleTween = fadeArrow.AddComponent<TweenScale>();
				scaleTween.from = new Vector3(1f, 1f, 1f);
				scaleTween.to = new Vector3(3f, 3f, 3f);
				scaleTween.duration = 0.3f;
				scaleTween.delay = 0.1f;
				scaleTween.Play();

				TweenAlpha fadeTween = fadeArrow.AddComponent<TweenAlpha>();
				fadeTween.from = 1f;
				fadeTween.to = 0f;
				fadeTween.duration = 0.4f;
				fadeTween.delay = 0.1f;
				fadeTween.Play();

				StartCoroutine(OnFinished(fadeArrow));
			}
		}
	}

	IEnumerator OnFinished(GameObject obj)
	{
		// The 0.5 s wait covers the 0.1 s delay plus the 0.4 s fade before the copy is removed.
		yield return new WaitForSeconds(0.5f);
		
		Destroy(obj);
		obj=null;
	}
	
	/// <summary>
	/// Expects the first tween parameter to be a Transform and destroys its GameObject. Events
	/// without parameters are ignored.
	/// </summary>
	public void DismissArrow(TweenEvent e)
	{
		if(e.parms !=null)
		{
			Transform arrow = (Transform)e.parms[0];
			Destroy(arrow.gameObject);
			arrow = null;
		}
	}
	
	void OnLeftArrowClick(GameObject button)
	{
		// Taps after the last correct arrow, or after the time ran out, are ignored until the mode
		// is left.
		if(bCompleteOnce)
			return;
		// Left matches step value 0. For a sequence of 0, 1, 0, the taps left, right, left
		// complete it, while left, right, right fails on the third tap.
		if(qteSequence[iCurrentIdx] == 0)
		{
			bPressRight = true;

			SoundManager.PlaySfxQteRight();

			UpdateArrow(iCurrentIdx,PRESS_RIGHT_STATE);
			iCurrentIdx++;

			// iCurrentIdx reaching iLevel means every arrow was matched.
			if(iCurrentIdx > iLevel-1)
			{
				bPressComplete = true;
				bCompleteOnce = true;

				SoundManager.PlaySfxQteComplete();

				GameEventManager.TriggerClearFullScreenEnemy();
				// The finishing hit lands at 0.8 s, the mask fades in at 2 s and the mode ends at
				// 2.5 s, all counted from this tap.
				Invoke("AttackEnmey",0.8f);

				StartCoroutine(ShowHideMask(2f));
				Invoke("ExitQteMode",2.5f);
			}
		}
		else
		{
			bPressRight = false;

			SoundManager.PlaySfxQteWrong();

			UpdateArrow(iCurrentIdx,PRESS_WRONG_STATE);
			// A miss starts the sequence over from the first arrow. The 0.1 s delay lets the wrong
			// sprite show before ResetArrow sets every arrow back to normal.
			iCurrentIdx = 0;

			Invoke("ResetArrow",0.1f);
		}


	}
	
	/// <summary>
	/// Mirrors OnLeftArrowClick, with the right button matching step value 1.
	/// </summary>
	void OnRightArrowClick(GameObject button)
	{
		if(bCompleteOnce)
			return;
		if(qteSequence[iCurrentIdx] == 1)
		{
			bPressRight = true;

			SoundManager.PlaySfxQteRight();

			UpdateArrow(iCurrentIdx,PRESS_RIGHT_STATE);
			iCurrentIdx++;
			
			if(iCurrentIdx > iLevel-1)
			{
				bPressComplete = true;
				bCompleteOnce = true;

				SoundManager.PlaySfxQteComplete();

				GameEventManager.TriggerClearFullScreenEnemy();
				Invoke("AttackEnmey",0.8f);
				
				StartCoroutine(ShowHideMask(2f));
				Invoke("ExitQteMode",2.5f);
			}
		}
		else
		{
			bPressRight = false;

			SoundManager.PlaySfxQteWrong();

			UpdateArrow(iCurrentIdx,PRESS_WRONG_STATE);
			iCurrentIdx = 0;

			Invoke("ResetArrow",0.1f);
		}
	}

	void ResetArrow()
	{
		for(int i = 0; i < arrows.Length; i++)
		{
			UpdateArrow(i, NORMAL_STATE);
		}
	}

	void ExitQteMode()
	{
		// emeny is cleared after destroying, so a second call only fires the exit event.
		if(emeny != null)
		{
			Destroy(emeny);
			emeny = null;
		}

		GameEventManager.TriggerExitQteMode();
	}

	void AttackEnmey()
	{
		// Levels below 8 only hurt the spawned enemy. Level 8 or higher kills it.
		if(iLevel < 8)
		{
			emeny.GetComponent<QteDuhuane>().Hurt();
		}
		else
		{
			emeny.GetComponent<QteDuhuane>().Die();
		}

		// These values are written to the camera's PeriodicShake and are not restored, so later
		// shakes from that component use them too.
		Camera.main.GetComponent<PeriodicShake>().duration = 0.15f;
		Camera.main.GetComponent<PeriodicShake>().magnitude = 0.08f;
		Camera.main.GetComponent<PeriodicShake>().speed = 20f;
		Camera.main.GetComponent<PeriodicShake>().PlayShake(true,true,false);

		GameObject.FindGameObjectWithTag(TagManager.Runner).transform.GetComponent<ActionCtrl>().AddXuePing();
	}

	/// <summary>
	/// Fades the mask in after delay, removes the entry art while the mask is opaque, then fades
	/// the mask back out.
	/// </summary>
	IEnumerator ShowHideMask(float delay = 0.8f)
	{
		yield return new WaitForSeconds(delay);

		alphaTween.enabled = true;
		alphaTween.PlayForward();

		yield return new WaitForSeconds(1f);

        // After DestroyImmediate, Unity's null check reports the destroyed object as null, so
        // later mask cycles skip this step.
        if(entrygroup != null)
            DestroyImmediate(entrygroup.gameObject);

		alphaTween.PlayReverse();
		yield return new WaitForSeconds(0.8f);
	}
	
	void Start () {
	}
	
	void Update () {

	}


}
