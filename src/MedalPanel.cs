/*
 * Pops up a medal reward. The caller picks the medal with SetMedal, Start plays a timed entrance
 * of the medal and its particle nodes, and the confirm button adds the shown number of gold eggs
 * to GameData and destroys the panel. Awake hides the four effect nodes so that ShowParticles can
 * turn them on in order.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class MedalPanel : MonoBehaviour
{
	/// <summary>
	/// MEDAL_BRONZE and MEDAL_ACHIEVEMTN default to 0, so bronze and achievement share 0, while
	/// silver and daily task share 1.
	/// </summary>
	public static int MEDAL_BRONZE;
	public static int MEDAL_SILVER=1;
	public static int MEDAL_GOLD=2;
	public static int MEDAL_ACHIEVEMTN;
	public static int MEDAL_DAILYTASK=1;

	private Transform medalSprite;
	private Transform confirmButton;
	private Transform textlabel;

	private int goldcount;
	
	void Awake() {
		medalSprite = transform.FindChild("Medal");
		confirmButton = transform.FindChild("Confirm Button");
		UIEventListener.Get(confirmButton.gameObject).onClick = OnConfirmButtonClick;
		textlabel=transform.FindChild("Text Bg/Label");
		transform.FindChild("Guang").gameObject.SetActive(false);
		// Render queues set the draw order: star at 3210, guangxian and its glow4 at 3220, and
		// yanhua at 3250, which draws after the others.
		transform.FindChild("star").GetComponent<ParticleSystem>().renderer.sharedMaterial.renderQueue = 3210;
		transform.FindChild("star").gameObject.SetActive(false);
		transform.FindChild("guangxian").GetComponent<ParticleSystem>().renderer.sharedMaterial.renderQueue = 3220;
		transform.FindChild("guangxian/glow4").GetComponent<ParticleSystem>().renderer.sharedMaterial.renderQueue = 3220;
		transform.FindChild("guangxian").gameObject.SetActive(false);

		transform.FindChild("yanhua").GetComponent<ParticleSystem>().renderer.sharedMaterial.renderQueue = 3250;
		transform.FindChild("yanhua").gameObject.SetActive(false);
	}
	
	void Start () {
		StartCoroutine(ShowParticles());
	}

	/// <summary>
	/// Timeline: after 0.2 s the medal slides to local (0, 188, 0) over 0.3 s with an overshooting
	/// ease, at 0.6 s star and guangxian appear, and at 1.0 s Guang and yanhua appear with the
	/// fireworks sound.
	/// </summary>
	IEnumerator ShowParticles () {
		yield return new WaitForSeconds(0.2f);

		HOTween.To(medalSprite, 0.3f, 
		           new TweenParms().Prop("localPosition", new Vector3(0f, 188f, 0f), false)
		           .Ease(EaseType.EaseOutBack, 1f, HOTween.defEasePeriod));

		SoundManager.PlayCardShowSound();
		yield return new WaitForSeconds(0.4f);
		transform.FindChild("star").gameObject.SetActive(true);
		transform.FindChild("guangxian").gameObject.SetActive(true);

		yield return new WaitForSeconds(0.4f);
		transform.FindChild("Guang").gameObject.SetActive(true);

		transform.FindChild("yanhua").gameObject.SetActive(true);
		SoundManager.PlaySfxFireworks();
	}
	public void SetMedal (int type,int medal=0) {
		// With medal 1, only the gold type sets a reward (2 eggs) and any other type leaves
		// goldcount at 0. Otherwise bronze gives 5, silver 10 and gold 20; for example,
		// SetMedal(MEDAL_SILVER) shows 10X.
		if(medal==1){
			if(type==MEDAL_GOLD){
				Texture2D tex = (Texture2D)Resources.Load("achievement_Icon_gold");
				int thumbWidth = tex.width;
				int thumbHeight = tex.height;
				medalSprite.GetComponent<UITexture>().mainTexture = tex;
				goldcount=2;
				textlabel.GetComponent<UILabel>().text="本次成就奖励"+goldcount.ToString()+"X";
			}
		}
		else if (type == MEDAL_BRONZE) {
			Texture2D tex = (Texture2D)Resources.Load("achievement_icon_brown");
			int thumbWidth = tex.width;
			int thumbHeight = tex.height;
			medalSprite.GetComponent<UITexture>().mainTexture = tex;
			goldcount=5;
			textlabel.GetComponent<UILabel>().text="本次成就奖励"+goldcount.ToString()+"X";
		} else if (type == MEDAL_SILVER) {
			Texture2D tex = (Texture2D)Resources.Load("achievement_icon_silver");
			int thumbWidth = tex.width;
			int thumbHeight = tex.height;
			medalSprite.GetComponent<UITexture>().mainTexture = tex;
			goldcount=10;
			textlabel.GetComponent<UILabel>().text="本次成就奖励"+goldcount.ToString()+"X";
		}
		else if(type == MEDAL_GOLD){
			Texture2D tex = (Texture2D)Resources.Load("achievement_Icon_gold");
			int thumbWidth = tex.width;
			int thumbHeight = tex.height;
			medalSprite.GetComponent<UITexture>().mainTexture = tex;
			goldcount=20;
			textlabel.GetComponent<UILabel>().text="本次成就奖励"+goldcount.ToString()+"X";	
		}
	}



	public void OnConfirmButtonClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		// The eggs are granted only on confirm, using the count last set by SetMedal.
		GameData.GoldEggNum += goldcount;
		Destroy(gameObject);
	}
}
