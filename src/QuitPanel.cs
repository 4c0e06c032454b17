/*
 * Drives a quit confirmation dialog. ShowPanel slides it to the centre with a bounce, confirm
 * saves the player config and quits the application, and cancel destroys the panel.
 */
using UnityEngine;
using Holoville.HOTween;

public class QuitPanel : MonoBehaviour {

	private Transform confirmBtn;
	private Transform cancelBtn;
	private Transform panel;

	// Use this for initialization
	void Awake () 
	{
		confirmBtn = transform.FindChild("Panelbg/Confirm Button");
		cancelBtn = transform.FindChild("Panelbg/Cancel Button");

		UIEventListener.Get(confirmBtn.gameObject).onClick = OnConfirmBtnClick;
		UIEventListener.Get(cancelBtn.gameObject).onClick = OnCancelBtnClick;

		panel = transform.FindChild("Panelbg");
	}
	
	void Start () 
	{
		
	}

	void Update () 
	{

	}

	public void ShowPanel()
	{
		// The background moves to local origin over 0.6 s. Where it starts is set by its placement
		// in the scene.
		HOTween.To(panel, 0.6f, new TweenParms().Prop("localPosition",new Vector3(0f,0f,0f)).Ease(EaseType.EaseOutBounce, HOTween.defEaseOvershootOrAmplitude));
	}

	public void OnConfirmBtnClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();

		// The config is saved before Application.Quit, so progress is kept when the app closes.
		PlayerConfig.SavePlayerConfig();
		Application.Quit();
	}
	
	public void OnCancelBtnClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();

		// Cancel destroys the whole panel object, so it has to be created again to show it once
		// more.
		Destroy(gameObject);
	}
}
