/*
 * Starts an endless bobbing tween on every box. Even-indexed boxes grow and rise while odd-indexed
 * ones shrink and sink, each yoyoing back, so neighbours pulse in opposite phase. Only the last
 * tween of each parity is kept in the fields, and those two are passed to HOTween.Complete on
 * destroy.
 */
using UnityEngine;

public class BonusBoxes : MonoBehaviour {

	public Transform[] boxes;
	public float duration = 0.5f;
	public float scaleDelta = 0.05f;
	public float distOffset = 0.01f;
	// Use this for initialization
	void Start () {
		for(int i = 0;i < boxes.Length; i++)
		{
			if(i % 2 == 0)
			{
				// The scale target is absolute, but the position change is relative (the true
				// flag). For example, distOffset 0.01 lifts the box 0.01 above wherever it
				// started.
				evenTweener = Holoville.HOTween.HOTween.To(boxes[i].transform, duration, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1 + scaleDelta, 1 + scaleDelta, 1 + scaleDelta)).Prop("position", new Vector3(0, distOffset, 0), true).Ease(Holoville.HOTween.EaseType.Linear).Loops(-1,Holoville.HOTween.LoopType.Yoyo));
			}else{
				oddTweener = Holoville.HOTween.HOTween.To(boxes[i].transform, duration, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1 - scaleDelta, 1 - scaleDelta, 1 - scaleDelta)).Prop("position", new Vector3(0, -distOffset, 0), true).Ease(Holoville.HOTween.EaseType.Linear).Loops(-1,Holoville.HOTween.LoopType.Yoyo));
			}     
		}
	}
	Holoville.HOTween.Tweener evenTweener = null;
	Holoville.HOTween.Tweener oddTweener = null;
	void OnDestroy()
	{
		if(evenTweener != null)
		{
			Holoville.HOTween.HOTween.Complete(evenTweener);
		}
		if(oddTweener != null)
		{
			Holoville.HOTween.HOTween.Complete(oddTweener);
		}
	}
	
}
