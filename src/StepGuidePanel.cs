/*
 * Walks the player through a two-step guide to getting the first lock. ShowGuideDialog shows the
 * text, and clicks on it are ignored until its 0.4 s entry animation ends. Clicking the dialog
 * hides it and shows a pointing finger over the first icon. Clicking that icon calls
 * MainSceneUI.OnWulingBtnClick and moves the finger to the lock icon. Clicking again buys item 0
 * and destroys the panel. wulingGuideStepCount holds the step, and SetMainscene must be called
 * before any icon click.
 */
using UnityEngine;
using Holoville.HOTween;

public class StepGuidePanel : MonoBehaviour {

	private Transform guideDialog;
	private Transform textDialog;
	private Transform broadcastIcon;
	private Transform textContent;

	private Transform fingerDialog;
	private Transform finger;
	private Transform wulingIcon;
	private Transform zzxLockIcon;

	private bool bGuideDialogShowed;

	/// <summary>
	/// SetText indexes this array directly, so only ids 0 and 1 are valid.
	/// </summary>
	private string[] content = new string[]{
		"小伙伴们，猪猪侠的炫酷变身需要什么装备？当然是五灵锁啦！快来领取吧！",
		"小伙伴们，猪猪侠的炫酷变身需要什么装备？当然是五灵锁啦！快来领取吧！"
	};

	private MainSceneUI mainscene;
	private Tweener fingerTween;
	private int wulingGuideStepCount;

	// Use this for initialization
	void Awake () 
	{
		guideDialog = transform.FindChild("Guide Dialog");
		textDialog = guideDialog.FindChild("Text Dialog");
		broadcastIcon = guideDialog.FindChild("Icon");
		textContent = textDialog.FindChild("Desp");
		
		UIEventListener.Get(guideDialog.gameObject).onClick = OnGuideDialogClick;

		fingerDialog = transform.FindChild("Finger Dialog");
		finger = fingerDialog.FindChild("Finger");
		wulingIcon = fingerDialog.FindChild("WulingIcon");
		UIEventListener.Get(wulingIcon.gameObject).onClick = OnWulingIconClick;
		zzxLockIcon = fingerDialog.FindChild("zzxlockIcon");
		// Both icons share one handler, and wulingGuideStepCount decides what a click does.
		UIEventListener.Get(zzxLockIcon.gameObject).onClick = OnWulingIconClick;

		guideDialog.gameObject.SetActive(false);
		fingerDialog.gameObject.SetActive(false);

		bGuideDialogShowed = false;
	}

	public void SetMainscene(MainSceneUI scene)
	{
		mainscene = scene;
	}

	public void ShowGuideDialog(int id)
	{
		SetText(id);
		guideDialog.gameObject.SetActive(true);
		GuideDialogEntryAnimation();

		Invoke("GuideDialogShown",0.4f);
	}

	void ShowWulingIcon()
	{
		fingerDialog.gameObject.SetActive(true);

		// The old finger loop is killed first, so two loops never fight over the finger.
		if(fingerTween != null)
		{
			fingerTween.Kill();
		}

		if(wulingGuideStepCount == 0)
		{
			finger.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
			wulingIcon.gameObject.SetActive(true);
			zzxLockIcon.gameObject.SetActive(false);

			// In step 0 the finger is mirrored and placed 60 units left of and below the icon. Its
			// z comes from the icon's world position, not its local one.
			finger.localPosition = new Vector3(wulingIcon.transform.localPosition.x - 60f, wulingIcon.transform.localPosition.y - 60f, wulingIcon.transform.position.z);

			TweenParms parms= new TweenParms();
			// The true makes the move relative: the finger swings 20 units up and right and back,
			// every 0.3 s, forever.
			parms.Prop("localPosition",new Vector3(20f,20f,0f),true).Loops(-1, LoopType.Yoyo);
			
			fingerTween = HOTween.To(finger,0.3f, parms);
		}
		else if(wulingGuideStepCount == 1)
		{
			wulingIcon.gameObject.SetActive(false);
			zzxLockIcon.gameObject.SetActive(true);

			finger.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
			// In step 1 the finger is unmirrored, placed 60 units right of and below the lock
			// icon, and swings up and to the left instead.
			finger.localPosition = new Vector3(zzxLockIcon.transform.localPosition.x + 60f, zzxLockIcon.transform.localPosition.y - 60f, zzxLockIcon.transform.position.z);
			
			TweenParms parms = new TweenParms();
			parms.Prop("localPosition",new Vector3(-20f,20f,0f),true).Loops(-1, LoopType.Yoyo);
			
			fingerTween = HOTween.To(finger,0.3f, parms);
		}
	}

	void GuideDialogShown()
	{
		bGuideDialogShowed = true;
	}

	void GuideDialogEntryAnimation()
	{
		HOTween.To(textDialog,0.4f, new TweenParms().Prop("localPosition",new Vector3(0f, -197f, 0)).Ease(EaseType.EaseOutBack));
		HOTween.To(broadcastIcon,0.4f, new TweenParms().Prop("localPosition",new Vector3(300f,-90f,0f)).Ease(EaseType.EaseOutBack));
	}

	public void SetText(int id)
	{
		textContent.GetComponent<UILabel>().text = content[id];
	}

	void Start () {
	
	}

	void OnGuideDialogClick(GameObject button)
	{
		// Clicks during the entry animation do nothing, because the flag is set only by the 0.4 s
		// Invoke in ShowGuideDialog.
		if(bGuideDialogShowed)
		{
			SoundManager.PlaySfxClickButton();

			guideDialog.gameObject.SetActive(false);
			ShowWulingIcon();
		}
	}

	void OnWulingIconClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();

		if(wulingGuideStepCount == 0)
		{
			mainscene.OnWulingBtnClick();
			wulingGuideStepCount ++;
			ShowWulingIcon();
		}
		else
		{
			mainscene.BuyWulingSuo(0);
			// The guide ends by buying index 0 and destroying itself, so it runs only once per
			// panel instance.
			Destroy(gameObject);
		}
	}


}
