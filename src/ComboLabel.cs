/*
 * Shows a combo count as digit sprites named "attack_num_" plus each digit, plays a scale-up pop,
 * and hides the label two seconds later by shrinking its scale to zero. Awake caches the child
 * transforms that SetNum fills. ShowEffect kills any running tween before starting a new one.
 */
using UnityEngine;
using Holoville.HOTween;

public class ComboLabel : MonoBehaviour {
	private Transform numSprite;
	private Transform num1Sprite;
	private Transform comboSprite;
	private Tweener tweener;

	void Awake () {
		numSprite = transform.FindChild("Num");
		num1Sprite = transform.FindChild("Num1");
		comboSprite = transform.FindChild("Combo");
	}

	public void SetNum(int id){
		// From 10 up, the first two characters of the decimal string go to the two sprites; for
		// example, 37 gives attack_num_3 and attack_num_7.
		if(id > 9){
			string idStr = id.ToString();
			char[] idChar = idStr.ToCharArray();
			//num
			numSprite.gameObject.SetActive(true);
			num1Sprite.gameObject.SetActive(true);
			numSprite.GetComponent<UISprite>().spriteName = "attack_num_"+idChar[0].ToString();
			num1Sprite.GetComponent<UISprite>().spriteName = "attack_num_"+idChar[1].ToString();
		}else{
			numSprite.gameObject.SetActive(true);
			num1Sprite.gameObject.SetActive(false);
			numSprite.GetComponent<UISprite>().spriteName = "attack_num_"+id.ToString();
		}
        ShowEffect();
        Invoke("Dismiss",2);
	}

	public void ShowEffect () {

        if (tweener != null)
        {
            tweener.Kill();
        }

        // The scale is reset before tweening, so a restarted pop always grows from normal size
        // toward 1.2 over 0.5 seconds.
        transform.localScale = Vector3.one;
        tweener = HOTween.To(transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Loops(1, LoopType.Yoyo).Ease(EaseType.EaseInOutQuint));
	}

    void Dismiss() {
        transform.localScale = Vector3.zero;
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
