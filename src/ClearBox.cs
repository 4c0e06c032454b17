/*
 * Clears monsters, bullets and oil tanks in view when ClearFullScreenEnemy fires. A trigger box
 * one and a half screens wide stays centred on screen at the runner's depth. Its trigger callbacks
 * fill two dictionaries keyed by collider instance ID: monsters, and bullets for bullets and oil
 * tanks. ClearFullEnemy picks one of two visual styles and starts Clear, which for one second hits
 * and empties both dictionaries each frame. Each cleared object is flung away with a score label
 * and raises GameData.MonsterNum.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ClearBox : MonoBehaviour
{

	private Transform target;
	/// <summary>
	/// Length of one clear sweep, in seconds.
	/// </summary>
	private const float clearDuration = 1f;
	private Dictionary<int, Collider> monsters;
	/// <summary>
	/// Objects tagged Bullet or OilTank, held apart from monsters but cleared the same way.
	/// </summary>
	private Dictionary<int, Collider> bullets;
	/// <summary>
	/// Lightning effects spawned in the current clear; capped at four across monsters and bullets
	/// together.
	/// </summary>
	private int lightningCount;
	/// <summary>
	/// 0 gives a lightning effect on each target, and 1 gives a single slash effect beside the
	/// runner.
	/// </summary>
	private int clearEffectID;
	/// <summary>
	/// Seconds elapsed in the running clear sweep.
	/// </summary>
	private float clearElapsed;
	private float ilastX;

	// Use this for initialization
	void Start ()
	{
		monsters = new Dictionary<int, Collider> ();
		bullets = new Dictionary<int, Collider> ();
		target = GameObject.FindWithTag (TagManager.Runner).transform;
	
		SetFullScreen ();
		GameEventManager.ClearFullScreenEnemy += ClearFullEnemy;
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	
	void FixedUpdate ()
	{
		if (target != null) {
			// Centres the box on screen at the runner's depth from the camera, so it covers what
			// is in view.
			float distance = Camera.main.WorldToViewportPoint (target.position).z;
			Vector3 pos = Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, distance));
			transform.position = pos;
		}
	}

	void OnDestroy ()
	{
		GameEventManager.ClearFullScreenEnemy -= ClearFullEnemy;
	} 
	
	void ClearFullEnemy ()
	{
		// Integer Random.Range excludes 2, so the style ID is 0 or 1 with even odds.
		clearEffectID = Random.Range (0, 2);
		StartCoroutine (Clear ());
	}
	
	IEnumerator Clear ()
	{
		
		
		Object prefab = Resources.Load ("Beasts/effect_disappear");
		GameObject effectDisappear = (GameObject)Object.Instantiate (prefab);
		// Parented to the runner so the disappear effect moves with it.
		effectDisappear.transform.parent = target;
		effectDisappear.transform.localPosition = new Vector3 (0.1f, 0.1f, 0f);
		effectDisappear.transform.localEulerAngles = new Vector3 (0f, 270f, 0f);
		prefab = null;
		
		if (clearEffectID == 1) {
			
			prefab = Resources.Load ("Mdaoguang2");
			GameObject effectClear = (GameObject)Object.Instantiate (prefab);
	
			// Placed in world space 1.3 along x and 0.2 below the runner.
			effectClear.transform.position = new Vector3 (target.transform.position.x + 1.3f, target.transform.position.y - 0.2f, target.transform.position.z);
			effectClear.transform.localScale = new Vector3 (1f, 1f, 1f);
			
			prefab = null;
			Invoke ("PlayLightningSound", 0.05f);
		}
		// Reset once per clear, not per frame, so the four-effect cap spans the whole second.
		lightningCount = 0;
		
		Camera.main.GetComponent<PeriodicShake> ().duration=0.7f;
		Camera.main.GetComponent<PeriodicShake> ().magnitude=0.1f;
		Camera.main.GetComponent<PeriodicShake> ().speed=20f;
		Camera.main.GetComponent<PeriodicShake> ().PlayShake (true, true, true);
	
		// Runs every frame for one second, so targets entering the box during that time are
		// cleared too.
		while (clearElapsed < clearDuration) {
			foreach (KeyValuePair<int, Collider> kv in monsters) {
				if (kv.Value == null) {
					continue;
				}
				Vector3 pos = kv.Value.bounds.center;
			
				// Disabling every collider keeps the object from being hit or added again while it
				// flies off.
				Collider[] colliders = kv.Value.gameObject.GetComponents<Collider> ();
				foreach (Collider c in colliders) {
					c.enabled = false;
				}
				
				// With style 0 the first four targets each get a lightning effect, one colour per
				// index. For example, three monsters then two bullets give blue, orange and pink
				// to the monsters and violet to the first bullet only.
				if (lightningCount < 4 && clearEffectID == 0) {
					string effectName = GetEffectName (lightningCount);
					Object lightningPrefab = Resources.Load (effectName);
					
					GameObject effect = (GameObject)Object.Instantiate (lightningPrefab);
					effect.transform.localPosition = kv.Value.transform.position;
					float angleZ = Random.Range (-5f, 5f);
					effect.transform.localEulerAngles = new Vector3 (0f, 0f, angleZ);
					effect.transform.localScale = new Vector3 (0.05f, 0.1f, 0.1f);
					prefab = null;
					lightningCount += 1;
					Invoke ("PlayLightningSound", 0.05f);
					
				}
				OnImpact (kv.Value.transform);
				GameData.MonsterNum++;
				SoundManager.PlaySfxHitContact ();
			}
			// Keys are copied because a dictionary cannot be changed while it is being enumerated.
			List<int> monsterKeys = new List<int> (monsters.Keys);
			foreach (int key in monsterKeys) {
				Collider tmp;
				if (monsters.TryGetValue (key, out tmp)) {
					monsters.Remove (key);
				}
			}
			
			// Bullets and oil tanks go through the same steps as monsters and share the lightning
			// cap.
			foreach (KeyValuePair<int, Collider> kv in bullets) {
				if (kv.Value == null) {
					continue;
				}
				Vector3 pos = kv.Value.bounds.center;
				
				Collider[] colliders = kv.Value.gameObject.GetComponents<Collider> ();
				foreach (Collider c in colliders) {
					c.enabled = false;
				}
				
				if (lightningCount < 4 && clearEffectID == 0) {
					string effectName = GetEffectName (lightningCount);
					Object lightningPrefab = Resources.Load (effectName);
					
					GameObject effect = (GameObject)Object.Instantiate (lightningPrefab);
					effect.transform.localPosition = kv.Value.transform.position;
					float angleZ = Random.Range (-5f, 5f);
					effect.transform.localEulerAngles = new Vector3 (0f, 0f, angleZ);
					effect.transform.localScale = new Vector3 (0.05f, 0.1f, 0.1f);
					prefab = null;
					lightningCount += 1;
					Invoke ("PlayLightningSound", 0.05f);
				}
				OnImpact (kv.Value.transform);
				GameData.MonsterNum++;
				SoundManager.PlaySfxHitContact ();
			}
			List<int> bulletKeys = new List<int> (bullets.Keys);
			foreach (int key in bulletKeys) {
				Collider tmp;
				if (bullets.TryGetValue (key, out tmp)) {
					bullets.Remove (key);
				}
			}
			clearElapsed += Time.deltaTime;
			yield return null;
		}
		// Reset so the next clear runs its full second.
		clearElapsed = 0f;
		
	}
	
	public void PlayLightningSound ()
	{
		SoundManager.PlaySfxLightning ();
	}
	
	/// <summary>
	/// Maps 0 to 3 to the blue, orange, pink and violet lightning resources; any other index falls
	/// back to blue.
	/// </summary>
	string GetEffectName (int i)
	{
		string effectName = "fx_magic_lightning_falling_surround_balls_blue";
		if (i == 0) {
			
			effectName = "fx_magic_lightning_falling_surround_balls_blue";
			
		} else if (i == 1) {
			
			effectName = "torrifen/fx_magic_lightning_falling_surround_balls_orange";
		} else if (i == 2) {
			
			effectName = "torrifen/fx_magic_lightning_falling_surround_balls_pink";
		} else if (i == 3) {
			
			effectName = "torrifen/fx_magic_lightning_falling_surround_balls_violet";
			
		}
		return effectName;
	}
	
	/// <summary>
	/// Reparents the target under a new anchor 0.5 up and right of it. The anchor moves by a
	/// relative (10, 0 to 8, 4) over 1.8 s with three spins per axis, then DestroyOther removes it.
	/// Unlike the attack box, this also adds a score label and shakes nothing.
	/// </summary>
	void OnImpact (Transform other)
	{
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
		
		
		GameObject uiRoot = GameObject.Find ("UI Root");
		GameObject flyLabel = NGUITools.AddChild (uiRoot, (GameObject)Resources.Load ("UI/FlyLabel"));
		// Integer Random.Range gives 1 or 2, so the label reads +300 or +400.
		int randNum = Random.Range (1, 3);
		int score = 100;
		if (randNum == 1) {
			
			score = 300;	
		} else if (randNum == 2) {
			score = 400;
		} else if (randNum == 3) {
			score = 500;	
		} else {
			score = 500;	
		}
		flyLabel.GetComponent<UILabel> ().text = "+" + score.ToString ();
		flyLabel.GetComponent<FlyFadeLabel> ().StartAnimate ();
	}
	
	/// <summary>
	/// The parameter is the anchor, so destroying it also destroys the target reparented under it.
	/// </summary>
	void DestroyOther (TweenEvent e)
	{
		if (e.parms != null) {
			Transform other = (Transform)e.parms [0];
			Destroy (other.gameObject);
		}
	
	}
	
	void OnTriggerEnter (Collider other)
	{
	
		// Solid monsters only; the key check keeps Add from throwing on a repeat.
		if (!other.isTrigger && other.tag == TagManager.Monster && !monsters.ContainsKey (other.GetInstanceID ())) {
			monsters.Add (other.GetInstanceID (), other);
		}
	
		if (!other.isTrigger) {
			if (other.tag == TagManager.Bullet || other.tag == TagManager.OilTank) {
		
				if (!bullets.ContainsKey (other.GetInstanceID ())) {
			
					bullets.Add (other.GetInstanceID (), other);
				}
			}
		}
	}
	
	void OnTriggerStay (Collider other)
	{
		
		// Repeats the Enter checks every physics step, catching objects already inside the box.
		if (!other.isTrigger && other.tag == TagManager.Monster && !monsters.ContainsKey (other.GetInstanceID ())) {
			monsters.Add (other.GetInstanceID (), other);
		}
		
		if (!other.isTrigger) {
			if (other.tag == TagManager.Bullet || other.tag == TagManager.OilTank) {
			
				if (!bullets.ContainsKey (other.GetInstanceID ())) {
				
					bullets.Add (other.GetInstanceID (), other);
				}
			}
		}
	}
	
	void OnTriggerExit (Collider other)
	{
	
		// Removal uses the same trigger and tag filters as adding.
		if (!other.isTrigger && other.tag == TagManager.Monster && monsters.ContainsKey (other.GetInstanceID ())) {
			monsters.Remove (other.GetInstanceID ());
		}
	
		if (!other.isTrigger) {
			if (other.tag == TagManager.Bullet || other.tag == TagManager.OilTank) {
			
				if (bullets.ContainsKey (other.GetInstanceID ())) {
			
					bullets.Remove (other.GetInstanceID ());
				}
			}
		}
	}
	
	/// <summary>
	/// Width is the visible span at the runner's depth times 1.5, e.g. a span of 16 gives 24, so
	/// objects just off either side of the screen are caught too. Height matches the view and z
	/// keeps the collider's depth.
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
		attackBoxCollider.size = new Vector3 (width * 1.5f, height, length);
		
	}
}
