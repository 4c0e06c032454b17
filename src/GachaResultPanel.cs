/*
 * Fills a prize card from a Gacha_Return and slides it into view. SetGachaResult is the entry
 * point: it looks up the child widgets, stores the gacha type and value along with the
 * MainSceneUI, and picks a layout. Types 1 to 3 show the powerup container and type 4 shows the
 * pet container. It then calls ShowCard for every type. The click handlers run later and pass the
 * stored value back to MainSceneUI, so they rely on SetGachaResult having run first.
 */
using UnityEngine;
using Holoville.HOTween;

public class GachaResultPanel : MonoBehaviour {

	/// <summary>
	/// Selects the branch in SetGachaResult: 1 gold egg, 2 lollipop, 3 powerup item, 4 pet. Any
	/// other value changes no content, and the card still animates in.
	/// </summary>
	int iGachaType;
	/// <summary>
	/// For types 1 and 2 this is the amount shown as the count; for type 3 it is a powerup item id;
	/// for type 4 it is a pet id. Each confirm handler forwards it unchanged.
	/// </summary>
	int iGachaValue;
	Transform bg;
	Transform card;
	Transform petContainer;
	Transform powerupContainer;
	Transform titleName;
	Transform linquButton;
	Transform powerupItemIcon;
	Transform powerupItemNumber;
	Transform powerupItemName;
	Transform powerupContainerTitle;
	Transform petIcon;
	Transform petSkillDesp;
	Transform petClass;
	Transform beibaoButton;
	Transform petItemName;
	
	/// <summary>
	/// Set in SetGachaResult; the click handlers throw if it is still null.
	/// </summary>
	MainSceneUI mainscene;

    // Use this for initialization
	void Start () {
	
	}
	
	public void SetGachaResult( Gacha_Return o ,MainSceneUI mainsceneUI){
		
		// Paths are relative to this panel. Transform lookups return null for a missing child, and
		// the later GetComponent or FindChild calls would then throw.
		bg = transform.FindChild("Bg");
		petContainer = transform.FindChild("Card/Pet Item Container");
		powerupContainer = transform.FindChild("Card/Powerup Item Container");
		card = transform.FindChild("Card");
		
		linquButton = powerupContainer.FindChild("Confirm Button");
		powerupItemIcon = powerupContainer.FindChild("Icon");
		powerupItemNumber = powerupContainer.FindChild("Count");
		powerupItemName = powerupContainer.FindChild("Powerup Info/Name");
		powerupContainerTitle = powerupContainer.FindChild("Title");
		
		beibaoButton = petContainer.FindChild("Confirm Button");
		petClass = petContainer.FindChild("Pet Info/Class");
		petIcon = petContainer.FindChild("Icon");
		petSkillDesp = petContainer.FindChild("Desp");
		petItemName = petContainer.FindChild("Pet Info/Name");

		iGachaType = o.gacha_type;
		iGachaValue = o.gacha_value;

		mainscene = mainsceneUI;
		if(iGachaType == 1){
			powerupContainer.gameObject.SetActive(true);
			petContainer.gameObject.SetActive(false);
			// The title and name labels hold fixed text for the gold egg case.
			powerupContainerTitle.GetComponent<UILabel>().text = "恭喜中奖";
			powerupItemName.GetComponent<UILabel>().text = "金蛋";
			powerupItemIcon.GetComponent<UISprite>().spriteName="zj_goldegg";
			// The sprite name is set first so GetAtlasSprite reads the new sprite's atlas size,
			// and the icon is then drawn at its native pixel size.
			int width = powerupItemIcon.GetComponent<UISprite>().GetAtlasSprite().width;
			int height = powerupItemIcon.GetComponent<UISprite>().GetAtlasSprite().height;
			powerupItemIcon.GetComponent<UISprite>().SetDimensions(width,height);
			powerupItemNumber.GetComponent<UILabel>().text = iGachaValue.ToString();
			
			// Using = rather than += replaces any earlier handler, so calling SetGachaResult again
			// on the same panel does not stack click callbacks.
			UIEventListener.Get(linquButton.gameObject).onClick =OnGoldeggConfirmClick;
		}else if(iGachaType == 2){
			powerupContainer.gameObject.SetActive(true);
			petContainer.gameObject.SetActive(false);
			powerupContainerTitle.GetComponent<UILabel>().text = "恭喜中奖";
			powerupItemName.GetComponent<UILabel>().text = "棒棒糖";
			powerupItemIcon.GetComponent<UISprite>().spriteName="zj_lolipop";
			int width = powerupItemIcon.GetComponent<UISprite>().GetAtlasSprite().width;
			int height = powerupItemIcon.GetComponent<UISprite>().GetAtlasSprite().height;
			powerupItemIcon.GetComponent<UISprite>().SetDimensions(width,height);
			powerupItemNumber.GetComponent<UILabel>().text = iGachaValue.ToString();
			// The lollipop result is wired to the same handler as the gold egg.
			UIEventListener.Get(linquButton.gameObject).onClick =OnGoldeggConfirmClick;
		}else if(iGachaType == 3){
			powerupContainer.gameObject.SetActive(true);
			petContainer.gameObject.SetActive(false);
			powerupContainerTitle.GetComponent<UILabel>().text = "恭喜中奖";
			// The value is looked up as a powerup item id. The count label is fixed at "1" no
			// matter what the value is.
			PowerupItemAttribute attri = PlayerConfig.GetPowerupItem(iGachaValue);
			powerupItemName.GetComponent<UILabel>().text = attri.name;
			powerupItemIcon.GetComponent<UISprite>().spriteName="zj_"+attri.imageName;
			int width = powerupItemIcon.GetComponent<UISprite>().GetAtlasSprite().width;
			int height = powerupItemIcon.GetComponent<UISprite>().GetAtlasSprite().height;
			powerupItemIcon.GetComponent<UISprite>().SetDimensions(width,height);
			powerupItemNumber.GetComponent<UILabel>().text = "1";
			UIEventListener.Get(linquButton.gameObject).onClick = OnPowerUpItemConfirmClick;
		}else if(iGachaType == 4){
			powerupContainer.gameObject.SetActive(false);
			petContainer.gameObject.SetActive(true);
			
			int petId = iGachaValue;
			PetAttribute attri = PlayerConfig.GetPet(petId);
			
			// The base pet entry supplies the skill description. The entry for the pet's level
			// supplies the name, class and image.
			PetAttribute levelAttri = PlayerConfig.GetPetAttribute(attri.id,attri.level);
			petItemName.GetComponent<UILabel>().text = levelAttri.displayName;
			petSkillDesp.GetComponent<UILabel>().text = attri.bufDesp;
			// The first matching letter wins, so a class string containing both "s" and "a" shows
			// the A badge. A string with none of a, b, c or s leaves the badge sprite unchanged.
			if(levelAttri.classStr.Contains("a")){
				petClass.GetComponent<UISprite>().spriteName = "chongwu_class_a";
			}else if(levelAttri.classStr.Contains("b")){
				petClass.GetComponent<UISprite>().spriteName = "chongwu_class_b";
			}else if(levelAttri.classStr.Contains("c")){
				petClass.GetComponent<UISprite>().spriteName = "chongwu_class_c";
			}else if(levelAttri.classStr.Contains("s")){
				petClass.GetComponent<UISprite>().spriteName = "chongwu_class_s";
			}
			// Unlike the powerup branch, the pet icon is not resized to its atlas size.
			petIcon.GetComponent<UISprite>().spriteName = "zj_"+levelAttri.imagename;
			
			UIEventListener.Get(beibaoButton.gameObject).onClick = OnBeibaoButtonClick;
		}
		ShowCard();
	}
	
	void ShowCard(){
		TweenParms parms = new TweenParms();
		// The card moves to the local origin as an absolute target (false means not relative). It
		// starts after 0.2 s and lasts 0.3 s with a slight overshoot. The time-scale-independent
		// update lets it play even while Time.timeScale is 0.
		parms.Prop("localPosition",new Vector3(0f,0f,0f),false).Ease(EaseType.EaseOutBack,1f).Delay(0.2f).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate);
		Tweener myTween = Holoville.HOTween.HOTween.To(card,0.3f,parms);
	}
	
	/// <summary>
	/// Also serves the lollipop result; either way MainSceneUI receives the stored amount.
	/// </summary>
	public void OnGoldeggConfirmClick(GameObject button){
		mainscene.OnGachaLolipopResutConfirmBtnClick(iGachaValue);
		
	}
	
	public void OnPowerUpItemConfirmClick(GameObject button ){
		mainscene.OnGachaPowerupConfirmBtnClick(iGachaValue);
	}

	public void OnUseButtonClick(GameObject button){
		mainscene.OnGachaPetResultUseBtnClick(iGachaValue);
	}
	
	public  void OnBeibaoButtonClick(GameObject button){
		mainscene.OnGachaPetResultBaiBaoBtnClick(iGachaValue);
	}
}
