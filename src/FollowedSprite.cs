/*
 * Keeps an object trailing the runner at a set offset, easing height and depth while locking x.
 */
using UnityEngine;

public class FollowedSprite : MonoBehaviour {
	
	public float distanceAway;
	public float distanceUp;
	public float smooth;
	private Vector3 targetPosition;
	private Transform _follow;
	public Transform follow {
		
		get;
		set;
	}
	
	private Vector3 lastPosition;
	protected virtual void Start () {
		
		
		
		lastPosition = transform.position;
	}
	
	
	
	protected virtual void LateUpdate () {
		// The first frame only looks up the runner, and following starts on the next frame.
		if (_follow == null) {
			
			_follow = GameObject.FindWithTag (TagManager.Runner).transform;
		} else {
			
			targetPosition = _follow.position + Vector3.up * distanceUp + Vector3.right * distanceAway;
			
			// For example, smooth 5 at 60 fps closes about 8% of the gap per frame. x is then
			// snapped so it never lags sideways.
			Vector3 eased = Vector3.Lerp (transform.position, targetPosition, Time.deltaTime * smooth);
			eased.x = targetPosition.x;
			transform.position = eased;
		
		}		
		
		
	}	


}
