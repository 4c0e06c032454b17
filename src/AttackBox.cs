/*
 * Collects monsters overlapping a trigger box that rides with the runner and, on a game event,
 * flings them away with effects, score labels and a combo count. The isCriticalStrike flag, read
 * in Start, picks the mode: a screen-sized box answering CriticalStrike, or a box at the runner
 * answering ClearAttackRange and CheckHit. The trigger callbacks fill the shared monsters
 * dictionary. The Clear coroutine hits and empties it each frame, while CheckHitCoroutine only
 * reads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class AttackBox : MonoBehaviour
{
	
	/// <summary>
	/// Must be set before Start, because Start and OnDestroy pick the events to subscribe and
	/// unsubscribe from it; changing it afterwards makes OnDestroy remove the wrong handlers.
	/// </summary>
	public  bool isCriticalStrike;
	private Transform target;
	/// <summary>
	/// Monsters now inside the box, keyed by collider instance ID so each collider is held once.
	/// </summary>
	private Dictionary<int, Collider> monsters;
	/// <summary>
	/// Seconds that both the hit-check sweep and the clear sweep last, and the length of the camera
	/// shake on a normal hit.
	/// </summary>
	private const float clearDuration = 0.15f;
	private GameObject comboLabel;
	private ComboLabel combol;
	/// <summary>
	/// Seconds elapsed in the running hit-check sweep; zero means none is running, which CheckHit
	/// uses as its guard.
	/// </summary>
	private float checkHitInterval;
	/// <summary>
	/// Seconds elapsed in the running clear sweep, reset to zero when it ends.
	/// </summary>
	private float clearInterval;
	/// <summary>
	/// Real time of the last critical score label, used to throttle ShowBaojiNum.
	/// </summary>
	private float showtime;
	/// <summary>
	/// Combo count shown on the combo label; raised by each normal hit and zeroed by a critical
	/// strike.
	/// </summary>
	private int attackCount;
	// Use this for initialization
	void Start ()
	{
		monsters = new Dictionary<int, Collider> ();
		target = GameObject.FindWithTag (TagManager.Runner).transform;
		
		if (isCriticalStrike) {
			GameEventManager.CriticalStrike += ClearAttackBox;
			SetFullScreen ();
		} else {
			GameEventManager.ClearAttackRange += ClearAttackBox;
			GameEventManager.CheckHit += CheckHit;
		}
	}
	
	void OnDestroy ()
	{
		if (isCriticalStrike) {
			GameEventManager.CriticalStrike -= ClearAttackBox;
		} else {
			GameEventManager.ClearAttackRange -= ClearAttackBox;
			GameEventManager.CheckHit -= CheckHit;
		}
	}
	
	void FixedUpdate ()
	{
		if (target != null) {
			if (isCriticalStrike) {
				// The z of the viewport point is the runner's depth from the camera, so the box is
				// centred on screen at that depth.
				float distance = Camera.main.WorldToViewportPoint (target.position).z;
				Vector3 pos = Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, distance));
				transform.position = pos;
			} else {
				
				transform.position = target.position;
			}
			
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
	
		// Only solid colliders tagged Monster count. The key check stops Enter and Stay from
		// adding the same collider twice, which Dictionary.Add would reject with an exception.
		if (!other.isTrigger && other.tag == TagManager.Monster && !monsters.ContainsKey (other.GetInstanceID ())) {
			monsters.Add (other.GetInstanceID (), other);
		} 
	}
	
	void OnTriggerStay (Collider other)
	{
	
		// Repeats the Enter check every physics step, so a monster still overlapping after the
		// dictionary was emptied is added back.
		if (!other.isTrigger && other.tag == TagManager.Monster && !monsters.ContainsKey (other.GetInstanceID ())) {
			monsters.Add (other.GetInstanceID (), other);
		} 
	}
	
	void OnTriggerExit (Collider other)
	{
	
		if (!other.isTrigger && other.tag == TagManager.Monster && monsters.ContainsKey (other.GetInstanceID ())) {
			monsters.Remove (other.GetInstanceID ());
		} 
	}
	
	public void ClearAttackBox ()
	{
		
		StartCoroutine (Clear ());
	}
	
	void CheckHit ()
	{
		
		
		// Starts a sweep only when none is running; calls made during a sweep are dropped.
		if (Mathf.Approximately (checkHitInterval, 0f)) {
			StartCoroutine (CheckHitCoroutine ());
		}
	}
	
	IEnumerator CheckHitCoroutine ()
	{
		// Each frame for about 0.15 s, raises HitMonster if any monster is held; at 60 fps that is
		// about nine checks.
		while (checkHitInterval < clearDuration) {
			bool bHit = monsters.Count > 0;
			if (bHit) {
				GameEventManager.TriggerHitMonster ();
			}
			
			checkHitInterval += Time.deltaTime;
			yield return null;
		}
		// Reset so the next CheckHit can start a new sweep.
		checkHitInterval = 0;
	}
	
	IEnumerator Clear ()
	{
	
		// Repeats every frame for about 0.15 s, so monsters that enter during the sweep are hit
		// too.
		while (clearInterval < clearDuration) {
			foreach (KeyValuePair<int, Collider> kv in monsters) {
				if (kv.Value == null) {
					continue;
				}
				Vector3 pos = kv.Value.bounds.center;
			
				// Disabling every collider on the monster keeps it from being hit or added again
				// while it flies off.
				Collider[] colliders = kv.Value.gameObject.GetComponents<Collider> ();
					foreach (Collider c in colliders) {
						c.enabled = false;
					}

				string effectName = "MZ";
				if (isCriticalStrike) {
					effectName = "MZ_baoji";
					SoundManager.PlaySfxBaoji ();

					// A critical strike resets the combo count.
					Invoke ("ClearAttackCount", 0f);
				}

				Transform mzeffect = PathologicalGames.PoolManager.Pools ["ParticlePool"].Spawn (effectName); 	
				mzeffect.position = pos;
				if (!isCriticalStrike) {
					// A normal hit shows one score label and raises the combo. A critical hit
					// schedules three labels 0.8 s apart, which the throttle in ShowBaojiNum cuts
					// to at most one per 0.8 s, however many monsters were hit.
					Invoke ("ShowNormalNum", 0.1f);	
				} else {
					Invoke ("ShowBaojiNum", 0f);
					Invoke ("ShowBaojiNum", 0.8f);
					Invoke ("ShowBaojiNum", 1.6f);	
				}
			
				OnImpact (kv.Value.transform);
				GameData.MonsterNum++;
				SoundManager.PlaySfxHitContact ();
			}
		
			// The keys are copied first because removing from a dictionary while enumerating it
			// throws.
			List<int> buffer = new List<int> (monsters.Keys);
			foreach (int key in buffer) {
				Collider tmp;
				if (monsters.TryGetValue (key, out tmp)) {
					monsters.Remove (key);
				}
			}
		
			clearInterval += Time.deltaTime;

			yield return null;
		}
		clearInterval = 0f;
	}
	
	IEnumerator ShowBaojiWenzi ()
	{
		yield return new WaitForSeconds (0.1f);
		GameObject uiroot = GameObject.Find ("UI Root");
		GameObject prefab = (GameObject)Resources.Load ("UI/wenzi/baoji");
		GameObject baoji = NGUITools.AddChild (uiroot, prefab);
		baoji.transform.localPosition = new Vector3 (0f, -60f, 0f);
		baoji.transform.localEulerAngles = new Vector3 (0f, 180f, 10f);
		baoji.transform.localScale = new Vector3 (600f, 600f, 600f);
		prefab = null;
	}
	void OnImpact (Transform other)
	{
		// Only normal hits shake the camera, and the shake lasts as long as the sweep.
		if (!isCriticalStrike) {
			Camera.main.GetComponent<PeriodicShake> ().duration=clearDuration;
			Camera.main.GetComponent<PeriodicShake> ().magnitude=0.08f;
			Camera.main.GetComponent<PeriodicShake> ().speed=20f;
			Camera.main.GetComponent<PeriodicShake> ().PlayShake (true, true, false); // shake camera!! 
		}
		
		// The monster is reparented under a new anchor placed 0.5 up and right of it. The anchor
		// then moves by a relative (10, 0 to 8, 4) over 1.8 s, spinning three full turns on each
		// axis, and DestroyOther removes it when the tween ends.
		GameObject flyAnchor = new GameObject ("Fly Anchor");
		flyAnchor.transform.position = other.position + new Vector3 (0.5f, 0.5f, 0f);
		other.transform.parent = flyAnchor.transform;
		float riseHeight = Random.Range (0f, 8f);
	
		HOTween.To (flyAnchor.transform, 1.8f, new TweenParms ()
	                .Prop ("position", new Vector3 (10f, riseHeight, 4f), true)
	                .Prop ("rotation", new Vector3 (-1080f, 1080f, 1080f), true)
                	.Ease (EaseType.EaseInOutQuad)
	            	.OnComplete (DestroyOther, flyAnchor.transform));
	
		
		float screenWidth = 1920f;
		float screenHeight = 1080f;
		
		Vector3 screen = Camera.main.WorldToViewportPoint (other.transform.position);
		screen.x = screen.x > 0.5f ? screen.x * screenWidth / 2 : -screen.x * screenWidth / 2;
		screen.y = screen.y > 0.5f ? screen.y * screenHeight / 2 : -screen.y * screenHeight / 2;
	
	}
	void ClearAttackCount ()
	{
		Debug.Log ("called ClearAttackCount");
		attackCount = 0;
	}
	public void ShowNormalNum ()
	{
		
		GameObject uiroot = GameObject.Find ("UI Root");
		GameObject flyobj = NGUITools.AddChild (uiroot, (GameObject)Resources.Load ("UI/FlyLabel"));
		flyobj.GetComponent<UIWidget> ().depth = 4000;
		
		// Integer Random.Range excludes the upper bound, so randNum is 1 or 2 and the label reads
		// +300 or +400.
		int randNum = Random.Range (1, 3);
		int num = 100;
		if (randNum == 1) {
			num = 300;	
		} else if (randNum == 2) {
			num = 400;
		} else if (randNum == 3) {
			num = 500;	
		} else {
			num = 500;	
		}
		flyobj.GetComponent<UILabel> ().text = "+" + num.ToString ();
		flyobj.GetComponent<FlyFadeLabel> ().StartAnimate ();
		
		// The combo label is created once and reused; later hits only update its number.
		if (comboLabel == null) {
			comboLabel = NGUITools.AddChild (uiroot, (GameObject)Resources.Load ("UI/ComboLabel"));
			comboLabel.transform.localPosition = new Vector3 (225f, 100f, 0f);
		}
		attackCount++;
		combol = comboLabel.GetComponent<ComboLabel> ();
		combol.SetNum (attackCount);
	}
	public void ShowBaojiNum ()
	{
		// Ignores any call made within 0.8 s of real time after the last shown label.
		if (Time.realtimeSinceStartup - showtime < 0.8f) {
			return;
		}
		showtime = Time.realtimeSinceStartup;
		GameObject uiroot = GameObject.Find ("UI Root");
		GameObject flyobj = NGUITools.AddChild (uiroot, (GameObject)Resources.Load ("UI/FlyLabel"));
		flyobj.GetComponent<UIWidget> ().depth = 4000;
		
		int randNum = Random.Range (1, 3);
		int num = 100;
		if (randNum == 1) {
			num = 300;	
		} else if (randNum == 2) {
			num = 400;
		} else if (randNum == 3) {
			num = 500;	
		} else {
			num = 500;	
		}
		flyobj.GetComponent<UILabel> ().text = "+" + num.ToString ();
		flyobj.GetComponent<FlyFadeLabel> ().StartAnimate ();
	}

	/// <summary>
	/// The tween parameter is the anchor transform, so destroying its GameObject also destroys the
	/// monster reparented under it.
	/// </summary>
	void DestroyOther (TweenEvent e)
	{
		if (e.parms != null) {
			Transform other = (Transform)e.parms [0];
			Destroy (other.gameObject);
		
		}
	
	}
	
	/// <summary>
	/// Sizes the box to the camera view at the runner's depth. Viewport corners (0,0) and (1,1)
	/// give the world span, e.g. corners at x -8 and 8 give width 16. The z size keeps the
	/// collider's current depth.
	/// </summary>
	void SetFullScreen ()
	{
		float distance = Camera.main.WorldToViewportPoint (target.position).z;
		
		Vector3 topLeft = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, distance));
		Vector3 bottomRight = Camera.main.ViewportToWorldPoint (new Vector3 (1, 1, distance));
		float width = bottomRight.x - topLeft.x;
		float height = bottomRight.y - topLeft.y;
		float length = collider.bounds.size.z;
	
		BoxCollider attackBoxCollider = GetComponent<BoxCollider> ();
		attackBoxCollider.size = new Vector3 (width, height, length);
	
	}
}
