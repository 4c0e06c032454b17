/*
 * A bundle picker whose five icons each close the panel through MainSceneUI and then start a
 * purchase or open another panel. SetMainScene must supply the MainSceneUI before any icon is
 * clicked.
 */
using UnityEngine;

public class LibaoComboPanelUI : MonoBehaviour {

	private MainSceneUI mainscene;
	private Transform discountIcon;
	private Transform mysticalIcon;
	private Transform shouchongIcon;
	private Transform bigGoodyIcon;
	private Transform superIcon;

	void Awake() {
		discountIcon = transform.FindChild("Discount Icon");
		mysticalIcon = transform.FindChild("Mystical Icon");
		shouchongIcon = transform.FindChild("Shouchong Icon");
		bigGoodyIcon = transform.FindChild("Biggoody Icon");
		superIcon = transform.FindChild("Super Icon");

		UIEventListener.Get(discountIcon.gameObject).onClick = OnIconClick;
		UIEventListener.Get(mysticalIcon.gameObject).onClick = OnIconClick;
		UIEventListener.Get(shouchongIcon.gameObject).onClick = OnIconClick;
		UIEventListener.Get(bigGoodyIcon.gameObject).onClick = OnIconClick;
		UIEventListener.Get(superIcon.gameObject).onClick = OnIconClick;
	}

	// Use this for initialization
	void Start() {
	}

	// Update is called once per frame
	void Update() {

	}

	public void SetMainScene(MainSceneUI scene) {
		mainscene = scene;
	}

	/// <summary>
	/// Every icon shares this handler, which tells the icons apart by substring matches on the
	/// clicked object's name, checked in the order below. The libao panel is dismissed first, then
	/// the bundle is bought or the Shouchong panel is shown. The picker object is destroyed
	/// afterward, even if no name matched.
	/// </summary>
	public void OnIconClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		mainscene.DismissLibaoPanel();

		if (button.name.Contains("Discount")) {
			mainscene.BuyLibao(MainSceneUI.Libao.DISCOUNT);
		}
		else if (button.name.Contains("Mystical")) {
			mainscene.BuyLibao(MainSceneUI.Libao.MYSTICAL);
		}
		else if (button.name.Contains("Biggoody")) {
			mainscene.BuyLibao(MainSceneUI.Libao.BIG_GOODY);
		}
		else if (button.name.Contains("Super")) {
			mainscene.BuyLibao(MainSceneUI.Libao.SUPER);
		}
		else if (button.name.Contains("Shouchong")) {
			mainscene.ShowLibaoPanelEx();
		}
		Destroy(gameObject);
	}
}
