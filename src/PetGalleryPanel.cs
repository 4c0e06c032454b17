/*
 * Lists the 13 pets, shows the selected pet's level and skill details, and lets the player upgrade
 * it with lollipops or gold eggs or buy a max upgrade through the payment SDK. Awake binds each
 * gallery item and selects pet 12. A click on an item sets iPetId, then UpdatePetBg recolors the
 * items and UpdatePetContent rebuilds the detail area from PlayerConfig. The host must hand over
 * MainSceneUI through SetMianscene before any button other than a gallery item is used, because
 * the upgrade, draw, plus and use actions all call it.
 */
using System;
using UnityEngine;

public class PetGalleryPanel : MonoBehaviour
{
	/// <summary>
	/// One entry per gallery item, filled in Awake from the children Pet Gallery Item0 to Pet
	/// Gallery Item12.
	/// </summary>
	private Transform[] petItem = new Transform[13];

	private Transform petUpgradeName;
	private Transform petUpgradeClass;
	private Transform petUpgradeLevelProgressBar;
	private Transform petUpgradeLowLevel;
	private Transform petUpgradeHighLevel;

	private Transform petUpgradeSkillProgressBar;
	private Transform petUpgradeLowSkill;
	private Transform petUpgradeHighSkill;
	private Transform petUpgradeSkillDesp;

	private Transform petUpgradeCost;
	private Transform petUpgradeButton;
	private Transform petUpgradeMaxButton;
	private Transform petUpgradeMaxStamp;
	private Transform petUpgradeUseBtn;
	private Transform petUpgradeChoujiangBtn;

	private Transform energyNode;
	private Transform lolipopNode;
	private Transform goldeggNode;

	/// <summary>
	/// Selected pet; every refresh and upgrade reads PlayerConfig with this id.
	/// </summary>
	private int iPetId;

	private MainSceneUI mainscene;

	void Awake()
	{
		for (int i = 0; i < 13; i++) {
			string itemName = "Scroll View/Grid/Pet Gallery Item" + i;
			petItem[i] = transform.FindChild(itemName);
			UIEventListener.Get(petItem[i].gameObject).onClick = OnPetItemClick;
		}

		iPetId = 12;
		UpdatePetBg();
		UpdatePetContent(12);
	}

	/// <summary>
	/// The selected item gets the clicked background and no mask, even when locked. Other items get
	/// chongwu_item_bg_get, with the mask shown only when the pet is locked.
	/// </summary>
	void UpdatePetBg()
	{
		for (int i = 0; i < 13; i++) {
			PetAttribute pet = PlayerConfig.GetPet(i);
			if (i == iPetId) {
				petItem[i].FindChild("Mask").gameObject.SetActive(false);
				petItem[i].GetComponent<UISprite>().spriteName = "chongwu_item_bg_clicked";
			} else {
				if (pet.isLocked) {
					petItem[i].FindChild("Mask").gameObject.SetActive(true);
					petItem[i].GetComponent<UISprite>().spriteName = "chongwu_item_bg_get";
				} else {
					petItem[i].FindChild("Mask").gameObject.SetActive(false);
					petItem[i].GetComponent<UISprite>().spriteName = "chongwu_item_bg_get";
				}
			}
		}
	}

	public void SetMianscene(MainSceneUI scene){
		mainscene = scene;
	}

	public void OnPetItemClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();

			Debug.Log("button name " + button.name);
			// Pet Gallery Item is 16 characters, so the rest of the name is the id, e.g. Pet
			// Gallery Item7 gives 7. If parsing fails, id stays 0 and pet 0 is selected.
			string idstr = button.name.Substring(16);
			int id;
			int.TryParse(idstr, out id);
			Debug.Log("id " + id);

			MainSceneUI mainscene = GameObject.Find ("GameGUI").GetComponent<MainSceneUI> ();
			iPetId = id;
			UpdatePetBg();
			UpdatePetContent(iPetId);
	}

	public void OnPetGalleryChoujiangClick(GameObject button) {
		SoundManager.PlaySfxClickButton();

		mainscene.OnPetGalleryChoujiangclick();
		mainscene.ShowPetLibaoPanel(button);
		Destroy(gameObject);   
	}

	/// <summary>
	/// Looks up every detail node again on each call; handlers are assigned with =, so repeated
	/// calls replace them instead of stacking them.
	/// </summary>
	void UpdatePetContent(int id)
	{
		petUpgradeName = transform.FindChild("Content/Name");
		petUpgradeClass = transform.FindChild("Content/Class");
		petUpgradeLevelProgressBar = transform.FindChild("Content/Level Container/Level Progress Bar");
		petUpgradeLowLevel = transform.FindChild("Content/Level Container/Low Level Text");
		petUpgradeHighLevel = transform.FindChild("Content/Level Container/High Level Text");
		petUpgradeSkillProgressBar = transform.FindChild("Content/Skill Container/Skill Progress Bar");
		petUpgradeLowSkill = transform.FindChild("Content/Skill Container/High Skill Text");
		petUpgradeHighSkill = transform.FindChild("Content/Skill Container/Low Skill Text");
		petUpgradeSkillDesp = transform.FindChild("Content/Skill Desp");
		petUpgradeButton = transform.FindChild("Content/Upgrade Button");
		UIEventListener.Get(petUpgradeButton.gameObject).onClick = OnPetUpgradePanelConfirmClick;
		petUpgradeMaxButton = transform.FindChild("Content/Max Button");
		UIEventListener.Get(petUpgradeMaxButton.gameObject).onClick = OnPetUpgradeMaxBtnClick;
		petUpgradeMaxStamp = transform.FindChild("Content/Max Stamp");
		petUpgradeUseBtn = transform.FindChild("Content/Use Button");
		UIEventListener.Get(petUpgradeUseBtn.gameObject).onClick = OnPetGalleryCloseClick;

		energyNode = transform.FindChild("Energy");
		lolipopNode = transform.FindChild("Lolipop");
		goldeggNode = transform.FindChild("Goldegg");

		UIEventListener.Get(energyNode.transform.FindChild("Energy Plus").gameObject).onClick = PlusEnergyClick;
		UIEventListener.Get(goldeggNode.transform.FindChild("Goldegg Plus").gameObject).onClick = PlusGoldClick;
		UIEventListener.Get(lolipopNode.transform.FindChild("Lolipop Plus").gameObject).onClick = PlusLolipopClick;

		UpdateTopLabel();

		petUpgradeChoujiangBtn = transform.FindChild("Content/Choujiang Button");
		UIEventListener.Get(petUpgradeChoujiangBtn.gameObject).onClick = OnPetGalleryChoujiangClick;

		// Only the node named by the selected pet's imagename is shown, and each pet's node must
		// exist under Content.
		for (int i = 0; i < 13; i++) {
			PetAttribute pet = PlayerConfig.GetPet(i);
			string showimage = "Content/" + pet.imagename;
			if (i == iPetId) {
				transform.FindChild(showimage).gameObject.SetActive(true);
			} else {
				transform.FindChild(showimage).gameObject.SetActive(false);
			}
		}

		PetAttribute attribute = PlayerConfig.GetPet(id);
		// There are three button layouts: a locked pet shows only the draw button, a max-level pet
		// shows the use button and the max stamp, and any other pet shows the upgrade and
		// max-upgrade buttons.
		if (attribute.isLocked) {
			petUpgradeButton.gameObject.SetActive(false);
			petUpgradeMaxButton.gameObject.SetActive(false);
			petUpgradeUseBtn.gameObject.SetActive(false);
			petUpgradeMaxStamp.gameObject.SetActive(false);
			petUpgradeChoujiangBtn.gameObject.SetActive(true);
		} else {
			if (attribute.level >= attribute.maxLevel) {
				petUpgradeButton.gameObject.SetActive(false);
				petUpgradeMaxButton.gameObject.SetActive(false);
				petUpgradeUseBtn.gameObject.SetActive(true);
				petUpgradeMaxStamp.gameObject.SetActive(true);
				petUpgradeChoujiangBtn.gameObject.SetActive(false);
			} else {
				petUpgradeButton.gameObject.SetActive(true);
				petUpgradeMaxButton.gameObject.SetActive(true);
				petUpgradeUseBtn.gameObject.SetActive(false);
				petUpgradeMaxStamp.gameObject.SetActive(false);
				petUpgradeChoujiangBtn.gameObject.SetActive(false);
			}
		}

		petUpgradeName.GetComponent<UILabel>().text = attribute.displayName;
		// Letters are tested in the order a, b, c, s, so a string holding both a and s gets class
		// a; a string with none of them keeps the previous sprite.
		if (attribute.classStr.Contains("a")) {
			petUpgradeClass.GetComponent<UISprite>().spriteName = "chongwu_class_a";
		} else if (attribute.classStr.Contains("b")) {
			petUpgradeClass.GetComponent<UISprite>().spriteName = "chongwu_class_b";
		} else if (attribute.classStr.Contains("c")) {
			petUpgradeClass.GetComponent<UISprite>().spriteName = "chongwu_class_c";
		} else if (attribute.classStr.Contains("s")) {
			petUpgradeClass.GetComponent<UISprite>().spriteName = "chongwu_class_s";
		}

		petUpgradeLowLevel.GetComponent<UILabel>().text = "Lv." + attribute.level;
		// The high label shows the next level, or the maximum once reached; the bar is level over
		// maxLevel, e.g. 3 of 10 gives 0.3.
		if (attribute.level < attribute.maxLevel) {
			petUpgradeHighLevel.GetComponent<UILabel>().text = "Lv." + (attribute.level + 1);
		} else {
			petUpgradeHighLevel.GetComponent<UILabel>().text = "Lv." + attribute.maxLevel;
		}
		petUpgradeLevelProgressBar.GetComponent<UISlider>().value = (float)attribute.level / (float)attribute.maxLevel;

		float curBuf = 0;
		float nextBuf = 0;
		float maxBuf = attribute.maxbuf;
		// bufType picks which pair of attribute fields feeds the skill display; a type not listed
		// leaves both values at 0.
		if (attribute.bufType == PetBufType.LOLIPOPBUF) {
			curBuf = attribute.curLolipopbuf;
			nextBuf = attribute.nextLolipopbuf;
		} else if(attribute.bufType == PetBufType.SCOREBUF) {
			curBuf = attribute.curScorebuf;
			nextBuf = attribute.nextScorebuf;
		} else if(attribute.bufType == PetBufType.ENERGYBUF) {
			curBuf = attribute.curEnergyBuf;
			nextBuf = attribute.nextEnergyBuf;
		} else if(attribute.bufType == PetBufType.EXTRAGETBUF) {
			curBuf = attribute.curExtraGem;
			nextBuf = attribute.nextExtrGem;
		} else if(attribute.bufType == PetBufType.DAILYLOGIN_LOLIPOP_BUF) {
			curBuf = attribute.curDailyLoginLolipop;
			nextBuf = attribute.nextDailyLoginLolipop;
		} else if(attribute.bufType == PetBufType.DAILYLOGIN_BUF) {
			curBuf = attribute.curDailyLoginBuf;
			nextBuf = attribute.nextDailyLoginBuf;
		} else if(attribute.bufType == PetBufType.ENERGY_SLOW_BUF) {
			curBuf = attribute.curSlowEnergy;
			nextBuf = attribute.nextSlowEnergy;
		}
		else if(attribute.bufType == PetBufType.GOLDEGG_BUF) {
			curBuf = attribute.curDailyLoginEgg;
			nextBuf = attribute.nextDailyLognEgg;
		}
		else if(attribute.bufType == PetBufType.XUEPING_BUF) {
			curBuf = attribute.curXuepingBuf;
			nextBuf = attribute.nextXuepingBuf;
		}
					// petUpgradeLowSkill holds the High Skill Text node and petUpgradeHighSkill
					// the Low one. The next value therefore lands on the high label and the
					// current value on the low label, each times 100 with a percent sign, e.g.
					// 0.25 shows 25%.
					petUpgradeLowSkill.GetComponent<UILabel>().text = (nextBuf * 100).ToString() + "%";
					petUpgradeHighSkill.GetComponent<UILabel>().text = (curBuf * 100).ToString() + "%";
		// The skill bar is the current value divided by maxbuf.
		petUpgradeSkillProgressBar.GetComponent<UISlider>().value = curBuf / maxBuf;

		string showbuf = (100 * curBuf).ToString () + "%";
		petUpgradeSkillDesp.GetComponent<UILabel>().text = "技能描述：" + attribute.bufDesp + " " + showbuf;

		// At max level the button is disabled and shows the max sprite with no price; below max,
		// the sprite and price follow upgradePriceType.
		if (attribute.level >= attribute.maxLevel) {
			petUpgradeButton.GetComponent<UIButton>().normalSprite = "upgrade_pet_max";
			petUpgradeButton.GetComponent<UIButton>().enabled = false;
			petUpgradeButton.GetComponent<UISprite>().spriteName = "upgrade_pet_max";
			petUpgradeButton.transform.FindChild("Price").gameObject.SetActive(false);
		} else {
			petUpgradeButton.GetComponent<UIButton>().enabled = true;
			if (attribute.upgradePriceType == ConsumeType.LOLIPOP) {
				petUpgradeButton.GetComponent<UIButton>().normalSprite = "upgrade_pet_lolipop";
				petUpgradeButton.GetComponent<UISprite>().spriteName = "upgrade_pet_lolipop";
				petUpgradeButton.transform.FindChild("Price").GetComponent<UILabel>().text = attribute.upgradPrice.ToString();

			} else if (attribute.upgradePriceType == ConsumeType.GOLDEGG) {
				petUpgradeButton.GetComponent<UIButton>().normalSprite = "upgrade_pet_gold";
				petUpgradeButton.GetComponent<UISprite>().spriteName = "upgrade_cha_gold";
				petUpgradeButton.transform.FindChild("Price").GetComponent<UILabel>().text = attribute.upgradPrice.ToString();
			}
			petUpgradeButton.transform.FindChild("Price").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Refreshes only the lollipop and gold-egg counts; the energy node is bound only for its plus
	/// button.
	/// </summary>
	void UpdateTopLabel() {
		lolipopNode.transform.FindChild("Lolipop Number").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		goldeggNode.transform.FindChild("Goldegg Number").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
	}

	/// <summary>
	/// Each plus button passes control to the main scene's matching handler and closes the gallery.
	/// </summary>
	public void PlusEnergyClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		mainscene.OnPlusEnergyClick();
		Destroy(gameObject);
	}

	public void PlusGoldClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		mainscene.OnPlusEggClick();
		Destroy(gameObject);
	}

	public void PlusLolipopClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		mainscene.OnPlusLolipopClick();
		Destroy(gameObject);
	}

	/// <summary>
	/// Unlike the plus buttons, this does not destroy the panel itself and leaves that to the main
	/// scene.
	/// </summary>
	public void OnPetGalleryCloseClick(GameObject button) {
		mainscene.OnPetGalleryBackButtonClick(button);
	}

	public void OnPetUpgradePanelConfirmClick(GameObject button) {
		SoundManager.PlaySfxClickButton();

		PetAttribute attribute = PlayerConfig.GetPet(iPetId);
		Debug.Log("pet attribut " + attribute.level);
		if (attribute.level >= attribute.maxLevel) {
			return;
		}

		// Stays true when the price type is neither lollipop nor gold egg, and in that case
		// nothing is charged below.
		bool bCanUpgrade = true;
		if (attribute.upgradePriceType == ConsumeType.LOLIPOP) {
			if (attribute.upgradPrice > GameData.LolipopNum) {
				bCanUpgrade = false;
			}
		} else if (attribute.upgradePriceType == ConsumeType.GOLDEGG) {
			if (attribute.upgradPrice > GameData.GoldEggNum) {
				bCanUpgrade = false;
			}
		}

		if (bCanUpgrade) {
			if (attribute.upgradePriceType == ConsumeType.LOLIPOP) {
				GameData.LolipopNum -= attribute.upgradPrice;
				// Lollipop spending is reported divided by 50, so a price of 500 reports 10. It
				// also counts toward the lollipop-consumption achievement and, when one exists,
				// the daily task.
				TDGAUtils.GetInstance().OnPurchase("pet upgrade", 1, attribute.upgradPrice / 50d);
				AchievementsAttribute ach = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
				ach.currentCount += attribute.upgradPrice;
				ach.SaveAttribute();
				DailyTaskAttribute dt = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_LOLIPOP);
				if(dt!=null){
					dt.currentCount += attribute.upgradPrice;
					dt.SaveAttribute();
				}
				mainscene.UpdateAchievementPanel(false);
			} else if (attribute.upgradePriceType == ConsumeType.GOLDEGG) {
				GameData.GoldEggNum -= attribute.upgradPrice;
				TDGAUtils.GetInstance().OnPurchase("pet upgrade", 1, attribute.upgradPrice);
			}
			mainscene.UpdateTopPropLabel();
		} else {
			// When the player cannot pay, a resource pack is offered through the main scene and
			// the gallery closes with the level unchanged.
			mainscene.ShowResLibaoFromPetGallery();
			mainscene.OnShopBackBtnClick();
			Destroy(gameObject);
			return;
		}

		// The level is raised on the attribute returned by GetPet; the main scene's pet panel and
		// this panel are refreshed before PlayerConfig is saved.
		attribute.level += 1;
		PetAttribute newPetAttribute = PlayerConfig.GetPetAttribute(attribute.id, attribute.level);	
		mainscene.UpdatePetPanel();
		UpdatePetContent(iPetId);
		PlayerConfig.SavePlayerConfig();

	}

	public void OnPetUpgradeMaxBtnClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		// The payload names this panel's path in the scene and OnPaySuccess, and ends with 112,
		// the marker OnPaySuccess checks for.
		string obj = "UI Root/Pet Gallery Panel(Clone)" + "|OnPaySuccess|";
		AnyPaySDK.PayToolkit.GetInstance ().Pay (AnyPaySDK.ProductName.MaxUpgrade,obj+"112");
	}

	/// <summary>
	/// Sets the pet straight to max level and saves it, as the paid upgrade does.
	/// </summary>
	void OnPaySuccess(string id){
		// Acts only on ids containing 112; no currency is taken here, and the config is saved
		// before the main scene and this panel refresh.
		if (id.Contains ("112")) {
			PetAttribute attribute = PlayerConfig.GetPet (iPetId);
			attribute.level = attribute.maxLevel;
			PetAttribute newPetAttribute = PlayerConfig.GetPetAttribute (attribute.id, attribute.level);			
			PlayerConfig.SavePlayerConfig ();
			mainscene.UpdatePetPanel ();
			UpdatePetContent (iPetId);
		}
	}
}
