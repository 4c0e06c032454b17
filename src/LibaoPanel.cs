/*
 * Shows a pop-up of one or more gift packs, one image at a time, and passes a purchase of the pack
 * on screen to whichever host screens were set on the panel. The host calls one of the Set…Scene
 * setters, then SetContent with pack ids. Awake must already have run, because SetContent draws
 * into the image node found there. The Know button pages forward and closes the panel after the
 * last pack. The Buy button hands the current pack's type to every host that was set and closes at
 * once, and each pack shown or dismissed is reported to TalkingDataGA with its type.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class LibaoPanel : MonoBehaviour
{
	private string[] imagename = {"libao_content_zzx_super","libao_content_zzx_th","libao_content_zzx_sc"};

	/// <summary>
	/// Packs from SetContent, kept in the order of the ids; index points at the pack on screen and
	/// count holds how many ids were passed.
	/// </summary>
	private List<LibaoAttribute> libaolst = new List<LibaoAttribute>();
	private int index;

	private Transform libaoSprite;
	private Transform[] dot;
	private Transform btnKnow;
	private Transform btnBuy;

	private MainSceneUI mainscene;

	private ResultAdventureSceneUI adventurescene;
	private GameGUI gameuiScene;
	private ResultUI resultscene;
	private InitBtn levelBtn;
	private LevelScene levelScene;

	private int count;  // the count of libao

	private Vector3 leftButtonPos;
	private Vector3 rightButtonPos;

	private Transform defaultBg;
	private Transform blackBg;

	void Awake() {
		libaoSprite = transform.FindChild("Content/LibaoImage");
		btnKnow = transform.FindChild("Know Button");
		UIEventListener.Get(btnKnow.gameObject).onClick = OnKnowButtonClick;
		btnBuy = transform.FindChild("Buy Button");
		UIEventListener.Get(btnBuy.gameObject).onClick = OnBuyButtonClick;

		leftButtonPos = btnKnow.transform.position;
		rightButtonPos = btnBuy.transform.position;

		index = 0;

		defaultBg = transform.FindChild("bg");
		blackBg = transform.FindChild("bg1");
		// bg1 may be absent, so it is hidden only when found.
		if (blackBg != null) {
			blackBg.gameObject.SetActive (false);
		}
	}

	public void SetMainScene(MainSceneUI scene) {
		mainscene = scene;
	}
	public void SetAdventureResultScene(ResultAdventureSceneUI scene){
		adventurescene=scene;
	}
	public void SetGameUIScene(GameGUI scene){
		gameuiScene=scene;
	}
	public void SetResultScene(ResultUI scene){
		resultscene=scene;
	}
	public void SetLevelBtn(InitBtn button){
		levelBtn=button;
	}
	/// <summary>
	/// Used from the level scene to swap the default background for the black one, so both bg and
	/// bg1 must have been found in Awake.
	/// </summary>
	public void SetLevelScene(LevelScene scene)
	{
		levelScene = scene;
		defaultBg.gameObject.SetActive (false);
		blackBg.gameObject.SetActive (true);
	}
	public void SetContent(int[] ids) {
		for (int i=0; i<ids.Length; i++) {
			// Each id is resolved through LibaoConfig and appended, so later clicks index the
			// packs in id order.
			LibaoAttribute attribute = LibaoConfig.GetLibao(ids[i]);
			libaolst.Add(attribute);
			Debug.Log("setcontent " + attribute.type + " " + attribute.imageName);

		}

		// Only the pack at index, which is 0 after Awake, is drawn here; with an empty ids array
		// the list has no element to read.
		if (libaoSprite != null) {
			libaoSprite.GetComponent<UITexture> ().mainTexture = (Texture2D)Resources.Load (libaolst [index].imageName, typeof(Texture2D));
		}

		// buy button particles
		if (transform.FindChild( "Buy Button/chang_anniu/pian2") != null) {
			// Higher render queues draw later, so the xingxing particles (3220) draw after pian2
			// (3210).
			transform.FindChild( "Buy Button/chang_anniu/pian2").renderer.sharedMaterial.renderQueue = 3210;        
			transform.FindChild( "Buy Button/chang_anniu/xingxing").GetComponent<ParticleSystem>().renderer.sharedMaterial.renderQueue = 3220;   
		}
		count = ids.Length;
		Dictionary <string,object> paras=new Dictionary<string, object>();
		// The show event reports the first pack, which matches the image drawn above.
		paras.Add("libaoid",libaolst[0].type);
		TalkingDataGA.OnEvent("show_libao",paras);
	}
	/// <summary>
	/// Coroutine that fetches the current pack's image from a cached asset bundle under
	/// persistentDataPath with version 0, copies it with Instantiate into the texture, then unloads
	/// the bundle with false so the copy stays loaded.
	/// </summary>
	IEnumerator LoadTexture() {
		WWW bundle = WWW.LoadFromCacheOrDownload("file://"+Application.persistentDataPath+"/"+"libao_content_0617.assetbundle", 0);     
		Debug.Log ("file://"+Application.persistentDataPath+"/"+"libao_content_0617.assetbundle");
		yield return bundle;

		UnityEngine.Object obj = null;
		if (bundle.assetBundle.Contains(libaolst[index].imageName)) {
			Debug.Log("containing loading thumb");
			obj = bundle.assetBundle.Load(libaolst[index].imageName);
		}

		libaoSprite.GetComponent<UITexture>().mainTexture = (Texture2D)Instantiate(obj);
		obj = null;
		bundle.assetBundle.Unload(false);
	}

	void OnDestroy() {
	}

	void Start() {

	}

	void Update() {
	}

	/// <summary>
	/// Gives the dot at index the libao_dot_p sprite and every other dot libao_dot_n.
	/// </summary>
	void updateDot() {
		for (int i=0; i<dot.Length; i++) {
			if (i == index) {
				dot[i].GetComponent<UISprite>().spriteName = "libao_dot_p";
			} else {
				dot[i].GetComponent<UISprite>().spriteName = "libao_dot_n";
			}
		}
	}

	public void OnKnowButtonClick(GameObject button) {
		// Closes on the last pack and pages otherwise: with count 3, clicks at index 0 and 1 show
		// packs 1 and 2, and the click at index 2 closes; with count 1 the first click closes.
		if (index >= count - 1) {
			if(mainscene!=null){
				mainscene.DismissLibaoPanel();
			}


			// Only a power-up pack tells the game UI that it closed.
			if(gameuiScene!=null && libaolst[index].type==LibaoAttribute.LIBAO_POWERUPS){
				gameuiScene.OnPowerLibaoClose();
			}
			Dictionary <string,object> paras=new Dictionary<string, object>();
			paras.Add("libaoid",libaolst[index].type);
			TalkingDataGA.OnEvent("dismiss_libao",paras);
			Destroy(gameObject);
		} else {
			// Index is advanced first so the texture and the show event both use the newly shown
			// pack.
			index++;
			libaoSprite.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load(libaolst[index].imageName, typeof(Texture2D));
			Dictionary <string,object> paras=new Dictionary<string, object>();
			paras.Add("libaoid",libaolst[index].type);
			TalkingDataGA.OnEvent("show_libao",paras);
		}
		SoundManager.PlaySfxClickButton();
	}

	// handle libao order
	public void OnBuyButtonClick(GameObject button) {
		// Buy Libao
		if (mainscene != null) {
			// Every host that was set receives the current pack's type; more than one may be set,
			// and null ones are skipped.
			mainscene.BuyLibao(libaolst[index].type);
		}
		if(adventurescene!=null){
			adventurescene.BuyLibao(libaolst[index].type);
		}
		if(gameuiScene!=null){
			gameuiScene.BuyLibao(libaolst[index].type);
		}
		if(resultscene!=null){
			resultscene.BuyLibao(libaolst[index].type);
		}
		if(levelBtn!=null){
			levelBtn.BuyLibao(libaolst[index].type);
		}
		if(levelScene!=null)
		{
			levelScene.BuyLibao(libaolst[index].type);
		}
		// The panel closes right after the purchase is handed off.
		Destroy(gameObject);
		SoundManager.PlaySfxClickButton();

	}
}
