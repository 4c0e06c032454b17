using UnityEngine;

public class FlyFadeLabel : MonoBehaviour {

	
	TweenAlpha tweenAlpha;
	TweenPosition tweenPosition;

	float delay;

	// Use this for initialization
	void Start () {
		tweenAlpha = GetComponent<TweenAlpha>();
		tweenPosition = GetComponent<TweenPosition>();
		
		// Both tweens wait the same 0.3 seconds.
		tweenAlpha.delay = 0.3f;
		tweenPosition.delay = 0.3f;
		
		// Finishing the fade destroys the label's whole GameObject.
		EventDelegate.Add(tweenAlpha.onFinished, OnComplete);

	}

	public void StartAnimate(){

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnComplete() {
        Destroy(gameObject);
	}

}
