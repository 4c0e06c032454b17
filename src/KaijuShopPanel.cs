/*
 * Shows a pre-run powerup panel with three stockable items (extra blood, kaiju chongci, die
 * chongci) and one Zhufu item. Each stockable item is either taken from the player's stored count
 * or bought for 300 LolipopNum; Zhufu is always bought for 300 and gives a random bonus. Awake
 * clears every item's bUse flag, wires the click handlers and draws each stockable item in its
 * owned or for-sale look. A click sets bUse, charges the count or the lolipops, and switches the
 * sprite to "kaiju_used", a name that also serves as the already-chosen flag. The Go button starts
 * the runner, saves the powerup config and destroys the panel; in adventure mode the panel removes
 * itself at once.
 */
using UnityEngine;
using System;

public class KaijuShopPanel : MonoBehaviour {
	private Transform bg = null;
	private Transform extraBloodButton = null;
	private Transform extraBloodCount = null;
	private Transform zhufuButton = null;
	private Transform kaijuChongciButton = null;
	private Transform kaijuChongciCount = null;
	private Transform dieChongciButton = null;
	private Transform dieChongciCount = null;
	private Transform shopButton = null;
	private Transform startButton = null;	
	private Transform uiRoot = null;	

	/// <summary>
	/// Zhufu score bonus fractions, one picked uniformly per purchase; 0.05 is shown as "5%" in the
	/// label.
	/// </summary>
	private float[] scoreBuf = new float[] { 0.02f, 0.05f, 0.08f, 0.10f};
	/// <summary>
	/// Zhufu lolipop bonus fractions, picked the same way as scoreBuf.
	/// </summary>
	private float[] lolipopBuf = new float[] { 0.2f, 0.5f, 0.8f };

	void Awake() {
		// Adventure mode has no pre-run shop, so the panel destroys itself and skips all setup,
		// including the bUse resets below.
		if (GameState.isAdventureMode) {
			Destroy(gameObject);
			return;
		}

		PowerupItemAttribute zhufuItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_ZHUFU);
		// Clearing bUse on every item gives each panel a clean start: only the clicks made on this
		// panel mark an item for use.
		zhufuItem.bUse = false;
		zhufuButton = transform.FindChild("ZhufuIcon/Button");
		UIEventListener.Get(zhufuButton.gameObject).onClick = OnZhufuButtonClick;

		PowerupItemAttribute extraBloodItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
		extraBloodItem.bUse = false;
		extraBloodButton = transform.FindChild("ExtraBloodIcon/Button");
		extraBloodCount = transform.FindChild("ExtraBloodIcon/count");
		UIEventListener.Get(extraBloodButton.gameObject).onClick = OnExtraBloodButtonClick;
		// With stock on hand the button shows "kaiju_use" plus the count label and hides Price.
		// With zero stock it shows "kaiju_jingdan" with Price and no count. The click handler
		// reads this same count to choose between spending stock and spending lolipops.
		if (extraBloodItem.count > 0) {
			extraBloodButton.GetComponent<UISprite>().spriteName = "kaiju_use";
			extraBloodButton.FindChild("Price").gameObject.SetActive(false);
			extraBloodCount.GetComponent<UILabel>().text = extraBloodItem.count.ToString();
			extraBloodCount.gameObject.SetActive(true);
		}
		else {
			extraBloodButton.GetComponent<UISprite>().spriteName = "kaiju_jingdan";
			extraBloodButton.FindChild("Price").gameObject.SetActive(true);
			extraBloodCount.gameObject.SetActive(false);
		}

		PowerupItemAttribute kaijuItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
		kaijuItem.bUse = false;
		kaijuChongciButton = transform.FindChild("KChongciIcon/Button");
		kaijuChongciCount = transform.FindChild("KChongciIcon/count");
		UIEventListener.Get(kaijuChongciButton.gameObject).onClick = OnKaijuButtonClick;
		if (kaijuItem.count > 0) {
			kaijuChongciButton.GetComponent<UISprite>().spriteName = "kaiju_use";
			kaijuChongciButton.FindChild("Price").gameObject.SetActive(false);
			kaijuChongciCount.GetComponent<UILabel>().text = kaijuItem.count.ToString();
			kaijuChongciCount.gameObject.SetActive(true);
		}
		else {
			kaijuChongciButton.GetComponent<UISprite>().spriteName = "kaiju_jingdan";
			kaijuChongciButton.FindChild("Price").gameObject.SetActive(true);
			kaijuChongciCount.gameObject.SetActive(false);
		}

		PowerupItemAttribute dieItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
		dieItem.bUse = false;
		dieChongciButton = transform.FindChild("SChognciIcon/Button");
		dieChongciCount = transform.FindChild("SChognciIcon/count");
		UIEventListener.Get(dieChongciButton.gameObject).onClick = OnDieButtonClick;
		if (dieItem.count > 0) {
			dieChongciButton.GetComponent<UISprite>().spriteName = "kaiju_use";
			dieChongciButton.FindChild("Price").gameObject.SetActive(false);
			dieChongciCount.GetComponent<UILabel>().text = dieItem.count.ToString();
			dieChongciCount.gameObject.SetActive(true);
		}
		else {
			dieChongciButton.GetComponent<UISprite>().spriteName = "kaiju_jingdan";
			dieChongciButton.FindChild("Price").gameObject.SetActive(true);
			dieChongciCount.gameObject.SetActive(false);
		}

		// The Go button is the only way out of the panel shown here. It starts the run and
		// destroys this object.
		startButton = transform.FindChild("Go Button");
		UIEventListener.Get(startButton.gameObject).onClick = OnGoButtonClick;
		// The pause button's smoke child stays hidden while the panel is up and is turned back on
		// in OnGoButtonClick. uiRoot is cached so it can be reached there.
		uiRoot = GameObject.Find("UI Root").transform;
		uiRoot.FindChild("Pause Button/anniu_smoke").gameObject.SetActive(false);
	}

	/// <summary>
	/// Looks up the three stockable item transforms again and redraws their owned or for-sale look
	/// from the current counts. Unlike Awake, it leaves bUse and the click listeners untouched.
	/// </summary>
	private void UpdateKaijuPanel() {
		PowerupItemAttribute extraBloodItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
		extraBloodButton = transform.FindChild("ExtraBloodIcon/Button");
		extraBloodCount = transform.FindChild("ExtraBloodIcon/count");
		if (extraBloodItem.count > 0) {
			extraBloodButton.GetComponent<UISprite>().spriteName = "kaiju_use";
			extraBloodButton.FindChild("Price").gameObject.SetActive(false);
			extraBloodCount.GetComponent<UILabel>().text = extraBloodItem.count.ToString();
			extraBloodCount.gameObject.SetActive(true);
		}
		else {
			extraBloodButton.GetComponent<UISprite>().spriteName = "kaiju_jingdan";
			extraBloodButton.FindChild("Price").gameObject.SetActive(true);
			extraBloodCount.gameObject.SetActive(false);
		}

		PowerupItemAttribute kaijuItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
		kaijuChongciButton = transform.FindChild("KChongciIcon/Button");
		kaijuChongciCount = transform.FindChild("KChongciIcon/count");
		if (kaijuItem.count > 0) {
			kaijuChongciButton.GetComponent<UISprite>().spriteName = "kaiju_use";
			kaijuChongciButton.FindChild("Price").gameObject.SetActive(false);
			kaijuChongciCount.GetComponent<UILabel>().text = kaijuItem.count.ToString();
			kaijuChongciCount.gameObject.SetActive(true);
		}
		else {
			kaijuChongciButton.GetComponent<UISprite>().spriteName = "kaiju_jingdan";
			kaijuChongciButton.FindChild("Price").gameObject.SetActive(true);
			kaijuChongciCount.gameObject.SetActive(false);
		}

		PowerupItemAttribute dieItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
		dieChongciButton = transform.FindChild("SChognciIcon/Button");
		dieChongciCount = transform.FindChild("SChognciIcon/count");
		if (dieItem.count > 0) {
			dieChongciButton.GetComponent<UISprite>().spriteName = "kaiju_use";
			dieChongciButton.FindChild("Price").gameObject.SetActive(false);
			dieChongciCount.GetComponent<UILabel>().text = dieItem.count.ToString();
			dieChongciCount.gameObject.SetActive(true);
		}
		else {
			dieChongciButton.GetComponent<UISprite>().spriteName = "kaiju_jingdan";
			dieChongciButton.FindChild("Price").gameObject.SetActive(true);
			dieChongciCount.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Buys the Zhufu blessing for 300 lolipops. It sets count to 1, rolls a bonus type and a bonus
	/// value, writes the description label and marks the item for use. There is no stock path: each
	/// purchase is paid for.
	/// </summary>
	public void OnZhufuButtonClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		// With fewer than 300 lolipops, the click only plays the sound and changes nothing.
		if (GameData.LolipopNum < 300) {
			return;
		}
		PowerupItemAttribute zhufuItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_ZHUFU);

		zhufuItem.count = 1;
		// Range on ints excludes the upper bound, so bufType is 1 or 2. The result is compared
		// against the two POWERUP_ZHUFU bonus-type constants below.
		zhufuItem.bufType = UnityEngine.Random.Range(1, 3);

		// If bufType matches neither constant, the label is set to the empty desp and bufValue
		// keeps its earlier value.
		string desp = string.Empty;
		if (zhufuItem.bufType == PowerupItemAttribute.POWERUP_ZHUFU_SCORE) {
			int index = UnityEngine.Random.Range(0, scoreBuf.Length);
			zhufuItem.bufValue = scoreBuf[index];
			desp = "额外分数加成" + zhufuItem.bufValue * 100 + "%";
		}
		else if (zhufuItem.bufType == PowerupItemAttribute.POWERUP_ZHUFU_LOLIPOP) {
			int index = UnityEngine.Random.Range(0, lolipopBuf.Length);
			zhufuItem.bufValue = lolipopBuf[index];
			// Example: index 1 gives bufValue 0.5, so 0.5 * 100 appends "50%".
			desp = "额外棒棒糖加成" + zhufuItem.bufValue * 100 + "%";
		}

		zhufuItem.bUse = true;
		transform.FindChild("ZhufuIcon/Desp").GetComponent<UILabel>().text = desp;
		// The charge comes after the label and bUse are set. All of this runs only after the
		// 300-lolipop check above has passed.
		GameData.LolipopNum -= 300;

		LogClientConnect.GetInstance().LogBuy(5, PowerupItemAttribute.POWERUP_ZHUFU);
		TDGAUtils.GetInstance().OnPurchase("zhufu", 1, 6d);
	}

	/// <summary>
	/// The shared click pattern used by all three stockable items. If stock is held, one unit is
	/// spent and the new count is saved through PlayerConfig. Otherwise 300 lolipops are charged,
	/// counted toward the daily lolipop task and logged. Either path disables the button and shows
	/// "kaiju_used".
	/// </summary>
	public void OnExtraBloodButtonClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		string str = extraBloodButton.GetComponent<UISprite>().spriteName;
		// The "kaiju_used" sprite name marks the item as already taken on this panel, so a repeat
		// click cannot spend twice.
		if (str.Equals("kaiju_used")) {
			return;
		}
		PowerupItemAttribute extraBloodItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
		if (extraBloodItem.count > 0) {
			// Disabling the UIButton component stops its hover and press visuals. The sprite-name
			// guard above is what actually blocks a second use.
			extraBloodButton.GetComponent<UIButton>().enabled = false;
			extraBloodButton.GetComponent<UISprite>().spriteName = "kaiju_used";
			// The size is read after the sprite swap, so it comes from the "kaiju_used" atlas
			// entry. Example: a 60x40 atlas sprite becomes 90x60, with the cast truncating any
			// fraction.
			int width = (int)(extraBloodButton.GetComponent<UISprite>().GetAtlasSprite().width * 1.5f);
			int height = (int)(extraBloodButton.GetComponent<UISprite>().GetAtlasSprite().height * 1.5f);
			extraBloodButton.GetComponent<UISprite>().SetDimensions(width, height);
			extraBloodButton.FindChild("Price").gameObject.SetActive(false);
			// Example: with 3 in stock, the saved count and the label both become 2. The count
			// label stays visible, even when it reaches 0.
			int newCount = extraBloodItem.count - 1;
			PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD, newCount);
			extraBloodCount.GetComponent<UILabel>().text = newCount.ToString();
			extraBloodItem.bUse = true;
		}
		else {
			// The buy path: below 300 lolipops, the click does nothing beyond the sound.
			if (GameData.LolipopNum < 300) {
				return;
			}
			extraBloodButton.GetComponent<UIButton>().enabled = false;
			extraBloodButton.GetComponent<UISprite>().spriteName = "kaiju_used";
			int width = (int)(extraBloodButton.GetComponent<UISprite>().GetAtlasSprite().width * 1.5f);
			int height = (int)(extraBloodButton.GetComponent<UISprite>().GetAtlasSprite().height * 1.5f);
			extraBloodButton.GetComponent<UISprite>().SetDimensions(width, height);
			extraBloodButton.FindChild("Price").gameObject.SetActive(false);
			// The count label is hidden because nothing was taken from stock.
			extraBloodCount.gameObject.SetActive(false);
			extraBloodItem.bUse = true;
			GameData.LolipopNum -= 300;

			// The daily task is updated only if it exists. Its count grows by the 300 just spent
			// and is saved at once.
			DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_LOLIPOP);
			if (dta != null) {
				dta.currentCount += 300;
				dta.SaveAttribute();
			}

			// Records the purchase with the logging client and the TDGA helper, passing the item
			// id and name.
			LogClientConnect.GetInstance().LogBuy(5, PowerupItemAttribute.POWERUP_EXTRABLOOD);
			TDGAUtils.GetInstance().OnPurchase("extrablood", 1, 6d);
		}
	}

	/// <summary>
	/// Same flow as OnExtraBloodButtonClick, applied to the kaiju chongci item and its own button
	/// and count label.
	/// </summary>
	public void OnKaijuButtonClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		string str = kaijuChongciButton.GetComponent<UISprite>().spriteName;
		if (str.Equals("kaiju_used")) {
			return;
		}

		PowerupItemAttribute kaijuItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
		if (kaijuItem.count > 0) {
			kaijuChongciButton.GetComponent<UIButton>().enabled = false;
			kaijuChongciButton.GetComponent<UISprite>().spriteName = "kaiju_used";
			int width = (int)(kaijuChongciButton.GetComponent<UISprite>().GetAtlasSprite().width * 1.5f);
			int height = (int)(kaijuChongciButton.GetComponent<UISprite>().GetAtlasSprite().height * 1.5f);
			kaijuChongciButton.GetComponent<UISprite>().SetDimensions(width, height);
			kaijuChongciButton.FindChild("Price").gameObject.SetActive(false);
			int newCount = kaijuItem.count - 1;
			PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI, newCount);
			kaijuChongciCount.GetComponent<UILabel>().text = newCount.ToString();
			kaijuItem.bUse = true;
		}
		else {
			if (GameData.LolipopNum < 300) {
				return;
			}
			kaijuChongciButton.GetComponent<UIButton>().enabled = false;
			kaijuChongciButton.GetComponent<UISprite>().spriteName = "kaiju_used";
			int width = (int)(kaijuChongciButton.GetComponent<UISprite>().GetAtlasSprite().width * 1.5f);
			int height = (int)(kaijuChongciButton.GetComponent<UISprite>().GetAtlasSprite().height * 1.5f);
			kaijuChongciButton.GetComponent<UISprite>().SetDimensions(width, height);
			kaijuChongciButton.FindChild("Price").gameObject.SetActive(false);
			kaijuChongciCount.gameObject.SetActive(false);
			kaijuItem.bUse = true;
			GameData.LolipopNum -= 300;

			DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_LOLIPOP);
			if (dta != null) {
				dta.currentCount += 300;
				dta.SaveAttribute();
			}

			LogClientConnect.GetInstance().LogBuy(5, PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
			TDGAUtils.GetInstance().OnPurchase("kaijuchongci", 1, 6d);
		}
	}

	/// <summary>
	/// Same flow as OnExtraBloodButtonClick, applied to the die chongci item and its own button and
	/// count label.
	/// </summary>
	public void OnDieButtonClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		string str = dieChongciButton.GetComponent<UISprite>().spriteName;
		if (str.Equals("kaiju_used")) {
			return;
		}

		PowerupItemAttribute dieItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
		if (dieItem.count > 0) {
			dieChongciButton.GetComponent<UIButton>().enabled = false;
			dieChongciButton.GetComponent<UISprite>().spriteName = "kaiju_used";
			int width = (int)(dieChongciButton.GetComponent<UISprite>().GetAtlasSprite().width * 1.5f);
			int height = (int)(dieChongciButton.GetComponent<UISprite>().GetAtlasSprite().height * 1.5f);
			dieChongciButton.GetComponent<UISprite>().SetDimensions(width, height);
			dieChongciButton.FindChild("Price").gameObject.SetActive(false);
			int newCount = dieItem.count - 1;
			PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI, newCount);
			dieChongciCount.GetComponent<UILabel>().text = newCount.ToString();
			dieItem.bUse = true;
		}
		else {
			if (GameData.LolipopNum < 300) {
				return;
			}
			dieChongciButton.GetComponent<UIButton>().enabled = false;
			dieChongciButton.GetComponent<UISprite>().spriteName = "kaiju_used";
			int width = (int)(dieChongciButton.GetComponent<UISprite>().GetAtlasSprite().width * 1.5f);
			int height = (int)(dieChongciButton.GetComponent<UISprite>().GetAtlasSprite().height * 1.5f);
			dieChongciButton.GetComponent<UISprite>().SetDimensions(width, height);
			dieChongciButton.FindChild("Price").gameObject.SetActive(false);
			dieChongciCount.gameObject.SetActive(false);
			dieItem.bUse = true;
			GameData.LolipopNum -= 300;

			DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_LOLIPOP);
			if (dta != null) {
				dta.currentCount += 300;
				dta.SaveAttribute();
			}

			LogClientConnect.GetInstance().LogBuy(5, PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
			TDGAUtils.GetInstance().OnPurchase("siwangchongci", 1, 6d);
		}
	}

	/// <summary>
	/// Redraws the three stockable items, but only those whose stored count is above zero; items
	/// with zero stock keep their current look. Each cached button transform must already be set by
	/// Awake.
	/// </summary>
	public void UpdateButton() {
		PowerupItemAttribute extraBloodItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
		if (extraBloodItem.count > 0) {
			string str = extraBloodButton.GetComponent<UISprite>().spriteName;
			// An item already chosen on this panel keeps its "kaiju_used" look; only its count
			// label is refreshed and shown.
			if (str.Equals("kaiju_used")) {
				extraBloodCount.GetComponent<UILabel>().text = extraBloodItem.count.ToString();
				extraBloodCount.gameObject.SetActive(true);
			}
			else {
				// An item not yet chosen gets the owned look, sized at 1.5 times the "kaiju_use"
				// atlas sprite, with Price hidden and the count shown.
				extraBloodButton.GetComponent<UISprite>().spriteName = "kaiju_use";
				int width = (int)(extraBloodButton.GetComponent<UISprite>().GetAtlasSprite().width * 1.5f);
				int height = (int)(extraBloodButton.GetComponent<UISprite>().GetAtlasSprite().height * 1.5f);
				extraBloodButton.GetComponent<UISprite>().SetDimensions(width, height);
				extraBloodButton.FindChild("Price").gameObject.SetActive(false);
				extraBloodCount.GetComponent<UILabel>().text = extraBloodItem.count.ToString();
				extraBloodCount.gameObject.SetActive(true);
			}
		}

		PowerupItemAttribute kaijuItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
		if (kaijuItem.count > 0) {
			string str = kaijuChongciButton.GetComponent<UISprite>().spriteName;
			if (str.Equals("kaiju_used")) {
				kaijuChongciCount.GetComponent<UILabel>().text = kaijuItem.count.ToString();
				kaijuChongciCount.gameObject.SetActive(true);
			}
			else {
				kaijuChongciButton.GetComponent<UISprite>().spriteName = "kaiju_use";
				int width = (int)(kaijuChongciButton.GetComponent<UISprite>().GetAtlasSprite().width * 1.5f);
				int height = (int)(kaijuChongciButton.GetComponent<UISprite>().GetAtlasSprite().height * 1.5f);
				kaijuChongciButton.GetComponent<UISprite>().SetDimensions(width, height);
				kaijuChongciButton.FindChild("Price").gameObject.SetActive(false);
				kaijuChongciCount.GetComponent<UILabel>().text = kaijuItem.count.ToString();
				kaijuChongciCount.gameObject.SetActive(true);
			}
		}

		PowerupItemAttribute dieItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
		if (dieItem.count > 0) {
			string str = dieChongciButton.GetComponent<UISprite>().spriteName;
			if (str.Equals("kaiju_used")) {
				dieChongciCount.GetComponent<UILabel>().text = dieItem.count.ToString();
				dieChongciCount.gameObject.SetActive(true);
			}
			else {
				dieChongciButton.GetComponent<UISprite>().spriteName = "kaiju_use";
				int width = (int)(dieChongciButton.GetComponent<UISprite>().GetAtlasSprite().width * 1.5f);
				int height = (int)(dieChongciButton.GetComponent<UISprite>().GetAtlasSprite().height * 1.5f);
				dieChongciButton.GetComponent<UISprite>().SetDimensions(width, height);
				dieChongciButton.FindChild("Price").gameObject.SetActive(false);
				dieChongciCount.GetComponent<UILabel>().text = dieItem.count.ToString();
				dieChongciCount.gameObject.SetActive(true);
			}
		}
	}

	public void OnShopButtonClick(GameObject button) {

	}

	/// <summary>
	/// Starts the run and closes the panel. Any bUse flags set by the clicks above stay on the item
	/// objects.
	/// </summary>
	public void OnGoButtonClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		// The real time since startup is stored as the start mark for this endless game.
		GameData.timePerEndlessGame = Time.realtimeSinceStartup;

		// This requires an object tagged as the runner with an ActionCtrl in the scene; otherwise
		// the lookup or the component call fails before the panel closes.
		GameObject player = GameObject.FindWithTag(TagManager.Runner);
		ActionCtrl ac = player.GetComponent<ActionCtrl>();
		ac.StartRun();

		// Restores the pause-button smoke that Awake hid.
		if (uiRoot != null) {
			uiRoot.FindChild("Pause Button/anniu_smoke").gameObject.SetActive(true);
		}

		// Saves the powerup config after all the clicks on this panel.
		PlayerConfig.SavePowerupsConfig();

		// Destroying the panel triggers OnDestroy below.
		Destroy(gameObject);
	}

	/// <summary>
	/// Destroys the cached child references and clears the fields. uiRoot is not in this list, so
	/// the shared UI Root is left alone.
	/// </summary>
	void OnDestroy() {
		Destroy(bg);
		Destroy(extraBloodButton);
		Destroy(extraBloodCount);
		Destroy(zhufuButton);
		Destroy(kaijuChongciButton);
		Destroy(kaijuChongciCount);
		Destroy(dieChongciButton);
		Destroy(dieChongciCount);
		Destroy(shopButton);
		Destroy(startButton);

		bg = null;
		extraBloodButton = null;
		extraBloodCount = null;
		zhufuButton = null;
		kaijuChongciButton = null;
		kaijuChongciCount = null;
		dieChongciButton = null;
		dieChongciCount = null;
		shopButton = null;
		startButton = null;
	}

	// Update is called once per frame
	void Update() {
	}
}
