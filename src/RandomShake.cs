using UnityEngine;
using System.Collections;

/// <summary>
/// Camera shake.
/// </summary>
public class RandomShake : MonoBehaviour {
	public bool test = false;
	public float duration = 0.5f;
	public float magnitude = 0.1f;
	private bool isInShake;
	private Vector3 originalCamPos;
	
	public void PlayShake () {
		StopAllCoroutines ();
		// A running shake's camera is put back first, so the new one records the same home.
		if(isInShake){
			Camera.main.transform.position = originalCamPos;
		}
		StartCoroutine ("Shake");
	}

	void Update () {
		if(test){
			test = false;
		}
	}
	
	/// <summary>
	/// Each frame puts the camera at a fresh random offset from the saved position, which is
	/// restored at the end.
	/// </summary>
	IEnumerator Shake() {
		float elapsed = 0.0f;
		originalCamPos = Camera.main.transform.position;
		isInShake = true;
		
		while (elapsed < duration) {
			elapsed += Time.deltaTime;          
			float percentComplete = elapsed / duration;         
			// Full strength for the first 75% of the duration, then fades linearly to zero. At
			// 87.5% the damper is 1 - (3.5 - 3) = 0.5.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);		
			
			float x = Random.value * 2.0f - 1.0f;
			float y = Random.value * 2.0f - 1.0f;
			x *= magnitude * damper;
			y *= magnitude * damper;
			
			Vector3 pos = new Vector3(x,y,0);
			
			Camera.main.transform.position = originalCamPos + pos;

			yield return null;
		}
		
		Camera.main.transform.position = originalCamPos;
		isInShake = false;
	}
}
