/*
 * Runs a three-card pick-a-reward panel: the cards slide into a row, the player picks one, and all
 * three are filled with random goods, flipped face up and shown. The picked card rolls from the
 * "first" weight tables and the other two from the "rest" tables. Each card's roll is recorded in
 * its FlipCardGoods. The free Lingqu button grants only the picked card, while a paid Lingqu All
 * purchase grants all three through OnPaySuccess. Either path saves player data, advances the
 * current adventure level and loads the Loading scene. OnCardClick must run before either claim,
 * because it fills the goods and restCards.
 */
using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;

public class FanpaiPanel : MonoBehaviour {
	
	/// <summary>
	/// Paired index by index with firstLolipopFactor: GetRandomIndex picks an index from the factor
	/// table, and this array gives the count at that index.
	/// </summary>
	public  int[] firstLolipopCount = new int[]{88,188,288,488,666,777,888};
	public  int[] secondLolipopCount = new int[]{388,488,588,688,777,888,999};
	/// <summary>
	/// These are relative weights and need not sum to 1. Index 0 (count 88) has weight 0.09 of a
	/// 0.5 total, so it comes up about 18% of the time.
	/// </summary>
	public  float[] firstLolipopFactor = new float[]{0.09f,0.09f,0.09f,0.08f,0.05f,0.05f,0.05f};
	public  float[] secondLolipopFactor = new float[]{0.01f,0.01f,0.01f,0.06f,0.1f,0.1f,0.1f};
	
	/// <summary>
	/// Counts for a picked gold-egg card, indexed by the roll over firstGoldEggFactor.
	/// </summary>
	public  int[] firstGoldEggCount = new int[]{2,5,10,20,40};
	public  int[] secondGoldEggCount = new int[]{5,10,20,40,60};
	public  float[] firstGoldEggFactor = new float[]{0.05f,0.04f,0.03f,0.02f,0.01f};
	/// <summary>
	/// Paired with secondGoldEggCount for the two cards that were not picked.
	/// </summary>
	public  float[] secondGoldFactor = new float[]{0.06f,0.08f,0.08f,0.08f,0.1f};
	
	public  int[] firstPowerupCount = new int[]{1,1,1,1,1};
	public  float[] firstPowerupFactor = new float[]{0.06f,0.06f,0.06f,0.06f,0.06f};
	/// <summary>
	/// Only four weights, so a card that was not picked can only roll powerup subtypes 1 to 4
	/// (index plus one). A picked card can roll 1 to 5.
	/// </summary>
	public  float[] secondPowerupFactor = new float[]{0.01f,0.01f,0.01f,0.01f};
	
	/// <summary>
	/// Thirteen weights. The rolled index is passed unchanged as the pet id to PlayerConfig.GetPet.
	/// </summary>
	public  float[] firstPetFactor = new float[]{0.06f,0.06f,0.06f,0.06f,0.04f,0.04f,0.04f,0.04f,0.02f,0.02f,0.02f,0.02f,0.02f};
	/// <summary>
	/// Only the first four entries are non-zero. A zero weight gives an empty range in
	/// GetRandomIndex, so cards that were not picked only ever roll pet indices 0 to 3.
	/// </summary>
	public  float[] secondPetFactor = new float[]{0.04f,0.04f,0.04f,0.04f,0f,0f,0f,0f,0f,0f,0f,0f,0f};
	
	/// <summary>
	/// Weights for the goods type. The rolled index is compared against the FlipCardGoods type
	/// constants in AssignFisrtCard and AssignRestCard.
	/// </summary>
	private  static float[] firstCardFactor = new float[]{0.5f,0.15f,0.3f,0.05f};
	private  static float[] restCardFactor = new float[]{0.39f,0.4f,0.05f,0.16f};
	
	public enum FIRST_GOOD_ID
	{
		LOLIPOP = 0,
		GOLDEGG,
		POWERUP,
		PET,
	}
	public  enum FIRST_LOLIPOP_CATEGORY_ID
	{
		LOLIPOP1 = 0,
		LOLIPOP2,
		LOLIPOP3,
		LOLIPOP4,
		LOLIPOP5,
		LOLIPOP6,
		LOLIPOP7,
	}
	public  enum FIRST_GOLDEGG_CATEGORY_ID
	{
		GOLDEGG1 = 0,
		GOLDEGG2,
		GOLDEGG3,
		GOLDEGG4,
		GOLDEGG5,
	}

	public  enum FIRST_POWERUP_CATEGORY_ID
	{
		KAIJU_CHONGCI = 0,
		SIWANG_CHONGCI,
		EXTRABLOOD,
		CITIE,
		XUEPING,
		
	}
	
	public  enum FIRST_PET_CATEGORY_ID
	{
		PET_MOGU = 1,
		PET_TUZI,
		PET_NIAONIAO,
		PET_MIAOMIAO,
		PET_DAISHU,
		PET_WOWO,
		PET_MAOMAO,
		PET_DAIDAI,
		PET_LILI,
		PET_GUAGUA,
		PET_MIEMIE,
		PET_QIE,
		PETSHAYU,
		
	}
	
	private Transform title;
	
	private Transform card1;
	private Transform card2;
	private Transform card3;
	private Transform lingquBtn;
	private Transform lingquAllBtn;
	
	private TweenPosition cards1Move;
	private TweenPosition cards2Move;
	private TweenPosition cards3Move;
	
	private FlipCardGoods card1Goods;
	private FlipCardGoods card2Goods;
	private FlipCardGoods card3Goods;
	
	/// <summary>
	/// The two cards the player did not click. OnCardClick sets it before starting AnimateCard,
	/// which reads it.
	/// </summary>
	private GameObject[] restCards;
	
	/// <summary>
	/// Set on the first card click so that later clicks on any card are ignored.
	/// </summary>
	private bool bCardClicked = false;
	/// <summary>
	/// Set on the first Lingqu click so that the reward is granted only once.
	/// </summary>
	private bool bClaimed = false;
	/// <summary>
	/// Which card (1 to 3) was picked, read by OnLingquBtnClick to decide which goods to grant.
	/// </summary>
	private int iClickedCardId = 1;
	
	
	/// <summary>
	/// Looks up the child objects by path, wires the click handlers and creates one empty goods
	/// record per card. The child paths must exist, or the calls that follow fail on a null
	/// reference.
	/// </summary>
	void Awake()
	{
		title = transform.FindChild("title");
		
		card1 = transform.FindChild("Card Container/Card1");
		card2 = transform.FindChild("Card Container/Card2");
		card3 = transform.FindChild("Card Container/Card3");
		
		lingquBtn = transform.FindChild("Lingqu Btn");
		lingquAllBtn = transform.FindChild("Lingqu All Btn");
		
		// All three cards share one handler, which tells them apart by GameObject name.
		UIEventListener.Get(card1.gameObject).onClick = OnCardClick;
		UIEventListener.Get(card2.gameObject).onClick = OnCardClick;
		UIEventListener.Get(card3.gameObject).onClick = OnCardClick;
		
		UIEventListener.Get(lingquBtn.gameObject).onClick = OnLingquBtnClick;
		UIEventListener.Get(lingquAllBtn.gameObject).onClick = OnLingquAllBtnClick;
		
		cards1Move = card1.GetComponent<TweenPosition>();
		cards2Move = card2.GetComponent<TweenPosition>();
		cards3Move = card3.GetComponent<TweenPosition>();

		// Kept off until MoveCardToScene finishes the slide-in, so these tweens do not run while
		// the cards are still moving into place.
		cards1Move.enabled = false;
		cards2Move.enabled = false;
		cards3Move.enabled = false;
		
		card1Goods = new FlipCardGoods();
		card2Goods = new FlipCardGoods();
		card3Goods = new FlipCardGoods();
		
		card1Goods.cardid = 1;
		card2Goods.cardid = 2;
		card3Goods.cardid = 3;
		
		// Stays hidden until AnimateCard has revealed every card.
		lingquBtn.gameObject.SetActive(false);
	}
	
	void Start () 
	{
		StartCoroutine(MoveCardToScene());
	}
	
	/// <summary>
	/// After a 0.5 s pause, tweens the three cards to x = -310, 0 and 310 over 0.4 s each. The
	/// start delays of 0.2, 0.1 and 0 s make card 3 move first and card 1 last.
	/// </summary>
	IEnumerator MoveCardToScene()
	{
		yield return new WaitForSeconds(0.5f);
		
		TweenParms param1 = new TweenParms();
		param1.Prop("localPosition",new Vector3(-310,0,0)).Ease(EaseType.EaseOutExpo).Delay(0.2f);
		
		TweenParms param2 = new TweenParms();
		param2.Prop("localPosition",new Vector3(0,0,0)).Ease(EaseType.EaseOutExpo).Delay(0.1f);
		
		TweenParms param3 = new TweenParms();
		param3.Prop("localPosition",new Vector3(310,0,0)).Ease(EaseType.EaseOutExpo);
		
		
		HOTween.To(card1.transform,0.4f,param1);
		HOTween.To(card2.transform,0.4f,param2);
		HOTween.To(card3.transform,0.4f,param3);
		
		SoundManager.PlayCardShowSound();
		
		// Waits 0.3 s after the tweens start, then turns on each card's TweenPosition.
		yield return new WaitForSeconds(0.3f);
		
		cards3Move.enabled = true;
		cards2Move.enabled = true;
		cards1Move.enabled = true;
	}
	
	void Update () {
	
	}
	
	/// <summary>
	/// OnComplete callback for the flip tweens. The parms are [Transform card, bool showEffect]. It
	/// hides "back", shows "front", and turns on "effect" only for the picked card, which passes
	/// true.
	/// </summary>
	public void ChangeCard(TweenEvent e)
	{
		if(e.parms != null)
		{
			Transform t = (Transform)(e.parms[0]);
			t.FindChild("back").gameObject.SetActive(false);
			t.FindChild("front").gameObject.SetActive(true);
			
			bool eff = (bool)(e.parms[1]);
			
			if(eff)
			{
				t.FindChild("effect").gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Handles the one allowed pick. The picked card is filled first, then restCards is computed,
	/// then the other two are filled. AnimateCard needs restCards already set, so this order must
	/// hold.
	/// </summary>
	public void OnCardClick(GameObject btn)
	{
		if(bCardClicked) return;
		
		title.GetComponent<UISprite>().spriteName = "fanpai_title_lingqu";
		
		AssignFisrtCard(btn);
		restCards = GetRestCards(btn);
		AssignRestCard(restCards[0]);
		AssignRestCard(restCards[1]);
		StartCoroutine(AnimateCard(btn));
		bCardClicked = true;
		SoundManager.PlayCardturnSound();
		
		// Uses Contains, so a name such as "Card1 (x)" still matches. If no name matches,
		// iClickedCardId keeps its value, which starts at 1.
		if(btn.name.Contains("Card1"))
		{
			iClickedCardId = 1;
		}
		else if(btn.name.Contains("Card2"))
		{
			iClickedCardId = 2;
		}
		else if(btn.name.Contains("Card3"))
		{
			iClickedCardId = 3;
		}
	}
	
	/// <summary>
	/// Flips the picked card right away, waits 0.5 s, then flips the other two together. One second
	/// later it shows the claim buttons.
	/// </summary>
	IEnumerator AnimateCard(GameObject btn)
	{
		TweenParms param0 = new TweenParms();
		// The rotation is relative (+180 on y) and the card scales to zero. At the end ChangeCard
		// swaps in the front face, so the swap happens while the card is invisible.
		param0.Prop("localEulerAngles",new Vector3(0,180,0),true)
		.Prop("localScale",new Vector3(0,0,0))
		.Ease(EaseType.EaseInOutBack,HOTween.defEasePeriod)
		.OnComplete(ChangeCard,new object[]{btn.transform,true});
		
		TweenParms param = new TweenParms();
		// Rotates -180 relative and scales back to 1. The net rotation is zero, so the front face
		// ends up facing the camera.
		param.Prop("localEulerAngles",new Vector3(0,-180,0),true)
		.Prop("localScale",new Vector3(1,1,1))
		.Ease(EaseType.EaseInOutBack,HOTween.defEasePeriod);
		
		Sequence seq = new Sequence( );
		seq.Append( HOTween.To( btn.transform, 0.3f, param0 ) );
		seq.Append( HOTween.To( btn.transform, 0.3f, param ) );
		seq.Play ();
		
		
		// Cards that were not picked turn only 90 degrees each way and pass false, so no effect is
		// shown on them.
		TweenParms param1 = new TweenParms();
		param1.Prop("localEulerAngles",new Vector3(0,90,0),true)
			.Prop("localScale",new Vector3(0,0,0))
			.Ease(EaseType.EaseInOutBack,HOTween.defEasePeriod)
			.OnComplete(ChangeCard,new object[]{ restCards[0].transform, false} );
		
		TweenParms param5 = new TweenParms();
		param5.Prop("localEulerAngles",new Vector3(0,-90,0),true)
			.Prop("localScale",new Vector3(1,1,1))
			.Ease(EaseType.EaseInOutBack,HOTween.defEasePeriod);
		
		TweenParms param2 = new TweenParms();
		param2.Prop("localEulerAngles",new Vector3(0,90,0),true)
			.Prop("localScale",new Vector3(0,0,0))
			.Ease(EaseType.EaseInOutBack,HOTween.defEasePeriod)
			.OnComplete(ChangeCard,new object[]{restCards[1].transform, false});
		
		TweenParms param4 = new TweenParms();
		param4.Prop("localEulerAngles",new Vector3(0,-90,0),true)
			.Prop("localScale",new Vector3(1,1,1))
			.Ease(EaseType.EaseInOutBack,HOTween.defEasePeriod);
		
		yield return new WaitForSeconds(0.5f);
		

		Sequence seq1 = new Sequence( );
		Debug.Log("rest cards"+restCards[0]);
		seq1.Append( HOTween.To( restCards[0].transform, 0.3f, param1 ) );
		seq1.Append( HOTween.To( restCards[0].transform, 0.3f, param5 ) );
		seq1.Play ();
		
		Sequence seq2 = new Sequence( );
		seq2.Append( HOTween.To( restCards[1].transform, 0.3f, param2 ) );
		seq2.Append( HOTween.To( restCards[1].transform, 0.3f, param4 ) );
		seq2.Play ();
		
		// Grows lingquAllBtn to full scale with an elastic ease, and activates the free claim
		// button at the same moment.
		yield return new WaitForSeconds(1);
				
		TweenParms paramc = new TweenParms();
		paramc.Prop("localScale",new Vector3(1,1,1),false)
					.Ease(EaseType.EaseOutElastic,HOTween.defEasePeriod);
		HOTween.To(lingquAllBtn.transform,0.6f,paramc);
		lingquBtn.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Returns the other two cards in a fixed order. For "Card2" that is [card1, card3]. A name
	/// matching none of the three leaves both entries null.
	/// </summary>
	private GameObject[] GetRestCards(GameObject card)
	{
		GameObject[] restCards = new GameObject[2];
		if(card.name.Contains("Card1"))
		{
			restCards[0] = card2.gameObject;
			restCards[1] = card3.gameObject;
		}
		else if(card.name.Contains("Card2"))
		{
			restCards[0] = card1.gameObject;
			restCards[1] = card3.gameObject;
		}
		else if(card.name.Contains("Card3"))
		{
			restCards[0] = card1.gameObject;
			restCards[1] = card2.gameObject;
		}
		
		return restCards;
	}
	
	/// <summary>
	/// Rolls a goods type from restCardFactor, then the amount or subtype from the matching
	/// "second" table. It writes the face through UpdateCard and stores the result in the goods
	/// record chosen by exact name.
	/// </summary>
	private void AssignRestCard(GameObject btn)
	{
		int type = GetRandomIndex(restCardFactor);
		if(type == FlipCardGoods.FIRST_LOLIPOP)
		{
			int id = GetRandomIndex (secondLolipopFactor);
			int lolipopCount = secondLolipopCount[id];
			Debug.Log ("rest lolipop id count "+id+" "+lolipopCount);
			UpdateCard(btn,type,-1,lolipopCount);
			
			if(btn.name.Equals("Card1"))
			{
				card1Goods.lolipop = lolipopCount;
			}
			else if(btn.name.Equals("Card2"))
			{
				card2Goods.lolipop = lolipopCount;
			}
			else if(btn.name.Equals("Card3"))
			{
				card3Goods.lolipop = lolipopCount;
			}
			
		}
		else if(type == FlipCardGoods.FIRST_GOLDEGG)
		{
			
			int id = GetRandomIndex(secondGoldFactor);
			int goldeggCount = secondGoldEggCount[id];
			Debug.Log ("rest gold id count "+id+" "+goldeggCount);
			UpdateCard(btn,type,-1,goldeggCount);
			
			if(btn.name.Equals("Card1"))
			{
				card1Goods.goldegg = goldeggCount;
			}
			else if(btn.name.Equals("Card2"))
			{
				card2Goods.goldegg = goldeggCount;
			}
			else if(btn.name.Equals("Card3"))
			{
				card3Goods.goldegg = goldeggCount;
			}
			
		}
		else if(type ==  FlipCardGoods.FIRST_POWERUP)
		{
			
			// The record stores index + 1, which is the same subtype value UpdateCard uses.
			int powertype = GetRandomIndex(secondPowerupFactor);
			Debug.Log ("rest powerup type "+powertype);
			UpdateCard(btn,type,powertype+1,1);
			
			if(btn.name.Equals("Card1"))
			{
				card1Goods.powerlst.Add(powertype+1);
			}
			else if(btn.name.Equals("Card2"))
			{
				card2Goods.powerlst.Add(powertype+1);
			}
			else if(btn.name.Equals("Card3"))
			{
				card3Goods.powerlst.Add(powertype+1);
			}
		}
		else if(type == FlipCardGoods.FIRST_PET)
		{
			
			// The pet index is stored as rolled, with no offset, unlike powerups.
			int petid = GetRandomIndex(secondPetFactor);
			Debug.Log ("rest pet id "+petid);
			UpdateCard(btn,type,petid,1);
			
			if(btn.name.Equals("Card1"))
			{
				card1Goods.petlst.Add(petid);
			}
			else if(btn.name.Equals("Card2"))
			{
				card2Goods.petlst.Add(petid);
			}
			else if(btn.name.Equals("Card3"))
			{
				card3Goods.petlst.Add(petid);
			}
		}
	}
	
	/// <summary>
	/// Same flow as AssignRestCard, but it uses firstCardFactor and the "first" tables, which
	/// weight the picked card toward different goods.
	/// </summary>
	private void AssignFisrtCard(GameObject btn)
	{
		int type = GetRandomIndex(firstCardFactor);
		if(type == FlipCardGoods.FIRST_LOLIPOP)
		{
			int id = GetRandomIndex (firstLolipopFactor);
			int lolipopCount = firstLolipopCount[id];
			Debug.Log ("first lolipop id count "+id+" "+lolipopCount);
			UpdateCard(btn,type,-1,lolipopCount);
			
			if(btn.name.Equals("Card1"))
			{
				card1Goods.lolipop = lolipopCount;
			}
			else if(btn.name.Equals("Card2"))
			{
				card2Goods.lolipop = lolipopCount;
			}
			else if(btn.name.Equals("Card3"))
			{
				card3Goods.lolipop = lolipopCount;
			}
			
		}
		else if(type == FlipCardGoods.FIRST_GOLDEGG)
		{
			
			int id = GetRandomIndex(firstGoldEggFactor);
			int goldeggCount = firstGoldEggCount[id];
			Debug.Log ("first goldegg id count "+id+" "+goldeggCount);
			UpdateCard(btn,type,-1,goldeggCount);
			
			if(btn.name.Equals("Card1"))
			{
				card1Goods.goldegg = goldeggCount;
			}
			else if(btn.name.Equals("Card2"))
			{
				card2Goods.goldegg = goldeggCount;
			}
			else if(btn.name.Equals("Card3"))
			{
				card3Goods.goldegg = goldeggCount;
			}
		}
		else if(type ==  FlipCardGoods.FIRST_POWERUP)
		{
			
			int powertype = GetRandomIndex(firstPowerupFactor);
			Debug.Log ("first powerup type "+powertype);
			UpdateCard(btn,type,powertype+1,1);
			
			if(btn.name.Equals("Card1"))
			{
				card1Goods.powerlst.Add(powertype+1);
			}
			else if(btn.name.Equals("Card2"))
			{
				card2Goods.powerlst.Add(powertype+1);
			}
			else if(btn.name.Equals("Card3"))
			{
				card3Goods.powerlst.Add(powertype+1);
			}
		}
		else if(type == FlipCardGoods.FIRST_PET)
		{
			
			int petid = GetRandomIndex(firstPetFactor);
			UpdateCard(btn,type,petid,1);
			Debug.Log ("first pet id "+petid);
			if(btn.name.Equals("Card1"))
			{
				card1Goods.petlst.Add(petid);
			}
			else if(btn.name.Equals("Card2"))
			{
				card2Goods.petlst.Add(petid);
			}
			else if(btn.name.Equals("Card3"))
			{
				card3Goods.petlst.Add(petid);
			}
		}
	}
	
	/// <summary>
	/// Fills the card's front icon, name and count labels. subtype is -1 for lolipop and gold egg,
	/// a powerup subtype for powerups, and a pet index for pets.
	/// </summary>
	private void UpdateCard(GameObject card, int type,int subtype, int count)
	{
		if(type == FlipCardGoods.FIRST_LOLIPOP)
		{
			card.transform.FindChild("front/Icon").GetComponent<UISprite>().spriteName = "fc_lolipop";
			card.transform.FindChild("front/Name").GetComponent<UILabel>().text = "棒棒糖";
			card.transform.FindChild("front/Count").GetComponent<UILabel>().text = "X"+count.ToString();
		}
		else if(type == FlipCardGoods.FIRST_GOLDEGG)
		{
			card.transform.FindChild("front/Icon").GetComponent<UISprite>().spriteName = "fc_goldegg";
			card.transform.FindChild("front/Name").GetComponent<UILabel>().text = "金蛋";
			card.transform.FindChild("front/Count").GetComponent<UILabel>().text = "X"+count.ToString();
		}
		else if(type ==  FlipCardGoods.FIRST_POWERUP)
		{
			PowerupItemAttribute power = PlayerConfig.GetPowerupItem(subtype);
			string str = string.Empty;
			string spriteName = string.Empty;
			if(subtype == PowerupItemAttribute.POWERUP_KAIJUCHONGCI)
			{
				str = "开局冲刺";
				spriteName  = "fc_kaiju";
			}
			else if(subtype == PowerupItemAttribute.POWERUP_SIWANGCHONGCI)
			{
				str = "死亡冲刺";
				spriteName = "fc_end_chongci";
			}
			else if(subtype == PowerupItemAttribute.POWERUP_EXTRABLOOD)
			{
				str = "额外血量";
				spriteName = "fc_extrablood";
			}
			else if(subtype == PowerupItemAttribute.POWERUP_CLEARENEMY)
			{
				str = "磁铁";
				spriteName = "fc_citie";
			}
			else if(subtype == PowerupItemAttribute.POWERUP_XUEPING)
			{
				str  = "血瓶";
				spriteName = "fc_xueping";
			}
			// If subtype matches none of the five powerup constants, the icon and name are set to
			// empty strings.
			card.transform.FindChild("front/Icon").GetComponent<UISprite>().spriteName = spriteName;
			card.transform.FindChild("front/Name").GetComponent<UILabel>().text = str;
			card.transform.FindChild("front/Count").GetComponent<UILabel>().text = "X1";
		}
		else if(type == FlipCardGoods.FIRST_PET)
		{
			// The icon sprite name is built as "fc_" plus the pet's imagename. The label shows the
			// pet's displayName.
			PetAttribute pet = PlayerConfig.GetPet(subtype);
			card.transform.FindChild("front/Icon").GetComponent<UISprite>().spriteName = "fc_"+pet.imagename;
			card.transform.FindChild("front/Name").GetComponent<UILabel>().text = pet.displayName;
			card.transform.FindChild("front/Count").GetComponent<UILabel>().text = "X1";
		}
	}
	
	/// <summary>
	/// Grants the picked card's goods once, then saves progress and moves on. A powerup adds 1 to
	/// its stored count. A locked pet is unlocked at level 1. An unlocked pet below maxLevel gains
	/// one level. A pet already at maxLevel gets nothing.
	/// </summary>
	public void OnLingquBtnClick(GameObject btn)
	{
		if(bClaimed) return;
		bClaimed = true;
		SoundManager.PlaySfxClickButton();
		if(iClickedCardId == 1)
		{
			if(card1Goods.lolipop>0)
			{
				GameData.LolipopNum += card1Goods.lolipop;
			}
			if(card1Goods.goldegg > 0)
			{
				GameData.GoldEggNum += card1Goods.goldegg; 
			}
			
			if(card1Goods.powerlst.Count>0)
			{
				// Only the first list entry is used. Each card is assigned one goods item, so the
				// list holds at most one.
				PowerupItemAttribute power = PlayerConfig.GetPowerupItem(card1Goods.powerlst[0]);
				int count = power.count+1;
				PlayerConfig.UpdatePowerupItem(power.id, count);
			}
			if(card1Goods.petlst.Count>0)
			{
				PetAttribute pet = PlayerConfig.GetPet(card1Goods.petlst[0]);
				if(pet.isLocked)
				{
					pet.isLocked = false;
					pet.level = 1;
					PlayerConfig.GetPetAttribute(card1Goods.petlst[0],1);
				}
				else if(pet.level < pet.maxLevel)
				{
					pet.level+=1;
					PlayerConfig.GetPetAttribute(card1Goods.petlst[0],pet.level);
				}
			}
		}
		else if(iClickedCardId == 2)
		{
			if(card2Goods.lolipop>0)
			{
				GameData.LolipopNum += card2Goods.lolipop;
			}
			if(card2Goods.goldegg > 0)
			{
				GameData.GoldEggNum += card2Goods.goldegg; 
			}
			
			if(card2Goods.powerlst.Count>0)
			{
				PowerupItemAttribute power = PlayerConfig.GetPowerupItem(card2Goods.powerlst[0]);
				int count = power.count+1;
				PlayerConfig.UpdatePowerupItem(power.id, count);
			}
			if(card2Goods.petlst.Count>0)
			{
				PetAttribute pet = PlayerConfig.GetPet(card2Goods.petlst[0]);
				if(pet.isLocked)
				{
					pet.isLocked = false;
					pet.level = 1;
					PlayerConfig.GetPetAttribute(card2Goods.petlst[0],1);
				}
				else if(pet.level < pet.maxLevel)
				{
					pet.level+=1;
					PlayerConfig.GetPetAttribute(card2Goods.petlst[0],pet.level);
				}
			}
		}
		else if(iClickedCardId == 3)
		{
			if(card3Goods.lolipop>0)
			{
				GameData.LolipopNum += card3Goods.lolipop;
			}
			if(card3Goods.goldegg > 0)
			{
				GameData.GoldEggNum += card3Goods.goldegg; 
			}
			
			if(card3Goods.powerlst.Count>0)
			{
				PowerupItemAttribute power = PlayerConfig.GetPowerupItem(card3Goods.powerlst[0]);
				int count = power.count+1;
				PlayerConfig.UpdatePowerupItem(power.id, count);
			}
			if(card3Goods.petlst.Count>0)
			{
				PetAttribute pet = PlayerConfig.GetPet(card3Goods.petlst[0]);
				if(pet.isLocked)
				{
					pet.isLocked = false;
					pet.level = 1;
					PlayerConfig.GetPetAttribute(card3Goods.petlst[0],1);
				}
				else if(pet.level < pet.maxLevel)
				{
					pet.level+=1;
					PlayerConfig.GetPetAttribute(card3Goods.petlst[0],pet.level);
				}
			}
		}
		
		// Player config is saved before the level counters change. Those are saved separately
		// through GameData.SavePlayerInfo.
		PlayerConfig.SavePlayerConfig();
		int maxGuanka = GameData.MaxGuanka;
		// Raises the current level and keeps the new value. With current 4, max 10 and
		// iCurrentMaxGuanka 4, next is 5 and the unlocked maximum becomes 5. With current 10 and
		// max 10, next is 11 and current is clamped back to 10.
		int nextGuanka = AdventureLevelData.iCurrentLevel = AdventureLevelData.iCurrentLevel + 1;
		
		if(nextGuanka > maxGuanka)
		{
			AdventureLevelData.iCurrentLevel = maxGuanka;
		}
		else if(GameData.iCurrentMaxGuanka < nextGuanka)
		{
			GameData.iCurrentMaxGuanka = nextGuanka;
			GameData.SavePlayerInfo();
		}
		
		StartCoroutine(GotoGuanKaMap());
	}
	
	/// <summary>
	/// Waits 0.3 s, then loads the Loading scene and destroys this panel.
	/// </summary>
	IEnumerator GotoGuanKaMap()
	{
		yield return new WaitForSeconds( 0.3f );
		// LoadLevel finishes on a later frame, so the preload name set just after it is already in
		// place when the Loading scene starts.
		Application.LoadLevel("Loading");
		GameState.preloadLevelName = "NewGuanka";
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Payment callback for the Lingqu All purchase. It grants the goods of all three cards,
	/// whichever card was picked, using the same rules as OnLingquBtnClick. It then saves and
	/// advances the level the same way.
	/// </summary>
	private void OnPaySuccess(string id)
	{
		// "121" is the payload that OnLingquAllBtnClick appends to the callback string. Any other
		// id does nothing.
		if(id.Contains("121"))
		{
			if(card1Goods.lolipop>0)
			{
				GameData.LolipopNum += card1Goods.lolipop;
			}
			if(card1Goods.goldegg > 0)
			{
				GameData.GoldEggNum += card1Goods.goldegg; 
			}
			
			if(card1Goods.powerlst.Count>0)
			{
				PowerupItemAttribute power = PlayerConfig.GetPowerupItem(card1Goods.powerlst[0]);
				Debug.Log("card1 power type "+power.id);
				int count = power.count+1;
				PlayerConfig.UpdatePowerupItem(power.id, count);
			}
			if(card1Goods.petlst.Count>0)
			{
				PetAttribute pet = PlayerConfig.GetPet(card1Goods.petlst[0]);
				if(pet.isLocked)
				{
					pet.isLocked = false;
					pet.level = 1;
					PlayerConfig.GetPetAttribute(card1Goods.petlst[0],1);
				}
				else if(pet.level < pet.maxLevel)
				{
					pet.level+=1;
					PlayerConfig.GetPetAttribute(card1Goods.petlst[0],pet.level);
				}
			}
			
			if(card2Goods.lolipop>0)
			{
				GameData.LolipopNum += card2Goods.lolipop;
			}
			if(card2Goods.goldegg > 0)
			{
				GameData.GoldEggNum += card2Goods.goldegg; 
			}
			
			if(card2Goods.powerlst.Count>0)
			{
				PowerupItemAttribute power = PlayerConfig.GetPowerupItem(card2Goods.powerlst[0]);
				Debug.Log("card2 power type "+power.id);
				int count = power.count+1;
				PlayerConfig.UpdatePowerupItem(power.id, count);
			}
			if(card2Goods.petlst.Count>0)
			{
				PetAttribute pet = PlayerConfig.GetPet(card2Goods.petlst[0]);
				if(pet.isLocked)
				{
					pet.isLocked = false;
					pet.level = 1;
					PlayerConfig.GetPetAttribute(card2Goods.petlst[0],1);
				}
				else if(pet.level < pet.maxLevel)
				{
					pet.level+=1;
					PlayerConfig.GetPetAttribute(card2Goods.petlst[0],pet.level);
				}
			}
			
			if(card3Goods.lolipop>0)
			{
				GameData.LolipopNum += card3Goods.lolipop;
			}
			if(card3Goods.goldegg > 0)
			{
				GameData.GoldEggNum += card3Goods.goldegg; 
			}
			
			if(card3Goods.powerlst.Count>0)
			{
				PowerupItemAttribute power = PlayerConfig.GetPowerupItem(card3Goods.powerlst[0]);
				Debug.Log("card3 power type "+power.id);
				int count = power.count+1;
				PlayerConfig.UpdatePowerupItem(power.id, count);
			}
			if(card3Goods.petlst.Count>0)
			{
				PetAttribute pet = PlayerConfig.GetPet(card3Goods.petlst[0]);
				if(pet.isLocked)
				{
					pet.isLocked = false;
					pet.level = 1;
					PlayerConfig.GetPetAttribute(card3Goods.petlst[0],1);
				}
				else if(pet.level < pet.maxLevel)
				{
					pet.level+=1;
					PlayerConfig.GetPetAttribute(card3Goods.petlst[0],pet.level);
				}
			}
			
			PlayerConfig.SavePlayerConfig();
			int maxGuanka = GameData.MaxGuanka;
			int nextGuanka = AdventureLevelData.iCurrentLevel = AdventureLevelData.iCurrentLevel + 1;
			
			if(nextGuanka > maxGuanka)
			{
				AdventureLevelData.iCurrentLevel = maxGuanka;
			}
			else if(GameData.iCurrentMaxGuanka < nextGuanka)
			{
				GameData.iCurrentMaxGuanka = nextGuanka;
				GameData.SavePlayerInfo();
			}
			
			StartCoroutine(GotoGuanKaMap());
		}
	}
	
	/// <summary>
	/// Starts the LinquAll purchase. The callback string joins the panel's object path, the method
	/// name OnPaySuccess and the payload "121", separated by '|'.
	/// </summary>
	public void OnLingquAllBtnClick(GameObject btn)
	{
		SoundManager.PlaySfxClickButton();
		string objStr = "UI Root/Fanpai Panel(Clone)|OnPaySuccess|";
		AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.LinquAll, objStr+"121", string.Empty);
	}
	
	/// <summary>
	/// Adds the first count entries of value. A count of 0 returns 0, and a count larger than the
	/// array throws IndexOutOfRangeException.
	/// </summary>
	public static float Sum(float[] value, int count)
	{
		float sum = 0;
		for(int i=0; i<count; i++)
		{
			sum = sum+value[i];
		}
		return sum;
	}
	
	/// <summary>
	/// Weighted random pick. It scales the total weight by 1000, draws a whole number below that
	/// total, and returns the index whose cumulative range [lowerSum, currentSum) contains value /
	/// 1000.
	/// </summary>
	private static int GetRandomIndex(float[] prob)
	{
		int id = 0;
		int total = (int)(Sum(prob, prob.Length) * 1000);
		// Range with int arguments excludes the maximum, so value ranges from 0 up to just under
		// the total, in steps of 0.001.
		float value = UnityEngine.Random.Range(0, total)/1000f;
		for (int i = 0; i< prob.Length; i++)
		{

				float lowerSum = Sum(prob, i);
				float currentSum = Sum(prob, i+1);
				// Example with firstCardFactor: value 0.6 fails index 0's range [0, 0.5) and falls
				// in index 1's range [0.5, 0.65), so 1 is returned.
				if(value >=lowerSum && value <currentSum)
				{
					id = i;
					break;
				}
			
		}
		// If no range matched, for example when every weight is zero, the result stays 0.
		return id;
	}
}
