/*
 * Shows five unlock buttons, one per character index 0-4 from PlayerConfig. Awake finds the
 * buttons, wires clicks and reads unlock state through UpdateButton. A click on a locked button
 * asks the main scene to buy that index. SetMainScene must be called before any click.
 */
using UnityEngine;

public class WulingPanel : MonoBehaviour {

	private Transform[] buttons;
    private Transform zzxBtn;
    private Transform feifeiBtn;
    private Transform bobiBtn;
    private Transform xddBtn;
    private Transform crqBtn;

    private Transform closeBtn;

    private bool[] bUnlocked;

	private MainSceneUI mainscene;

	// Use this for initialization
	void Awake () 
	{
		buttons = new Transform[5];
		bUnlocked = new bool[5];

        // The array order sets the character index used by PlayerConfig.GetCharacter and
        // BuyWulingSuo.
        buttons[0] = transform.FindChild("zzxbtn");
        buttons[1] = transform.FindChild("feifeibtn");
        buttons[2] = transform.FindChild("bobibtn");
        buttons[3] = transform.FindChild("xddbtn");
        buttons[4] = transform.FindChild("crqbtn");


		for(int i = 0; i < 5; i++)
		{
			Debug.Log("name "+buttons[i].name);
			UIEventListener.Get(buttons[i].gameObject).onClick = OnUnlockButton;
		}

		closeBtn = transform.FindChild("CloseBtn");
		UIEventListener.Get(closeBtn.gameObject).onClick = OnCloseButtonClick;

		UpdateButton();

		// Setting renderQueue on the shared material changes every renderer that uses that
		// material, not just these particles.
		transform.FindChild("guangshu").particleSystem.renderer.sharedMaterial.renderQueue = 3250;
		transform.FindChild("guangshu/guangshu2").particleSystem.renderer.sharedMaterial.renderQueue = 3250;
		transform.FindChild("shanxing").particleSystem.renderer.sharedMaterial.renderQueue = 3250;
	}

	public void SetMainScene(MainSceneUI ui)
	{
		this.mainscene = ui;
	}

	void Start () 
	{
	
	}

	/// <summary>
	/// Unlocked buttons switch to the unlocked sprite. Locked ones keep their current sprite, so a
	/// later call does not set a locked sprite back.
	/// </summary>
	public void UpdateButton()
	{
		for(int i = 0; i < 5; i++)
		{
			CharacterAttribute character = PlayerConfig.GetCharacter(i);
			if(character.isWulingUnLock)
			{
                buttons[i].GetComponent<UISprite>().spriteName = "wuling_unlocked";
				bUnlocked[i] = true;
			}
			else
			{
				bUnlocked[i]= false;
			}
		}
	}

	public void OnUnlockButton(GameObject button)
	{
		SoundManager.PlaySfxClickButton();

		Debug.Log("OnUnlockButton "+button.name);
		for(int i =0 ; i < 5; i ++)
		{
			// The button is matched by name, so all five child names must differ.
			if(button.name.Equals(buttons[i].name))
			{
				if(bUnlocked[i])
				{
					return;
				}
				Debug.Log("OnUnlockButton "+button.name +" i "+i);
				mainscene.BuyWulingSuo(i);
			}
		}
	}

	public void OnCloseButtonClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();

		Destroy(gameObject);
	}
}
