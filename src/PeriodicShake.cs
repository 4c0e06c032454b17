/*
 * Shakes this object's position around the point it held when the shake began, on any mix of x, y
 * and z axes. PlayShake records the chosen axes, cancels any running shake and starts the Shake
 * coroutine by name. That lets StopAllCoroutines in StopShake end it. Shake samples sine and
 * cosine waves from random phases, damps them near the end, and puts the object back afterwards.
 * isInShake and originalCamPos are shared, so StopShake knows whether a restore is owed.
 */
using UnityEngine;
using System.Collections;

public class PeriodicShake : MonoBehaviour 
{
	public bool test;
	public float duration = 0.5f;
	public float speed = 3.0F;
	public float magnitude = 0.1f;

	private bool enableVertical;
	private bool enableHorizontal;
	private bool enableZ;

	private bool isInShake;
	private Vector3 originalCamPos;

	public void PlayShakeHorizontally()
	{
		PlayShake(true, false, false);
	}

	public void PlayShakeVertically()
	{
		PlayShake(false, true, false);
	}

	/// <summary>
	/// Asking for no axes returns early and leaves a running shake untouched.
	/// </summary>
	public void PlayShake(bool horizontal = true, bool vertical = true, bool z = false)
	{
		enableHorizontal = horizontal;
		enableVertical = vertical;
		enableZ = z;

		if(!enableHorizontal && !enableVertical && !enableZ)
		{
			return;
		}

		// Restarting puts a running shake's object back first, so the new one records the same home.
		StopShake();
		isInShake = true;
		StartCoroutine("Shake");
	}

	public void StopShake()
	{
		// Stopping the coroutine alone would leave the object at its last offset, so the saved
		// position is written back when a shake was running.
		StopAllCoroutines();
		if(isInShake)
		{
			transform.position = originalCamPos;
			isInShake = false;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Ticking test in the inspector plays one x and y shake, then clears the flag so it fires
		// only once.
		if(test)
		{
			test = false;
			PlayShake(true,true,false);
		}
	}

	IEnumerator Shake() 
	{
		float elapsed = 0.0f;
		
		// Random phases in [-1000, 1000) give each shake and each axis a different wave shape.
		float randomStartX = Random.Range(-1000.0f, 1000.0f);
		float randomStartY = Random.Range(-1000.0f, 1000.0f);
		float randomStartZ = Random.Range(-1000.0f, 1000.0f);
		
		// The position is put back here when the shake ends, or by StopShake; each frame's offset is
		// taken from it.
		originalCamPos = transform.position;
		
		while (elapsed < duration) 
		{
			
			elapsed += Time.deltaTime;          
			float percentComplete = elapsed / duration;         
			// The damper stays 1 for the first 75% of the shake, then falls linearly to 0. At
			// 87.5% done, 4*0.875-3 = 0.5, so the damper is 0.5.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			

			// The phase advances by speed radians over the whole shake, whatever its duration. At
			// speed 3 that is about half a sine period.
			float x = Mathf.Sin(randomStartX + percentComplete * speed);
			float y = Mathf.Cos(randomStartY + percentComplete * speed);
			float z = Mathf.Cos(randomStartZ + percentComplete * speed);
		
			x *= magnitude * damper;
			y *= magnitude * damper;
			z *= magnitude * damper;

			// Each enabled-axis combination gets its own branch. Disabled axes stay at the
			// recorded home value.
			if(enableHorizontal && !enableVertical && !enableZ)
			{
				transform.position = originalCamPos + new Vector3(x, 0 , 0);
			}
			else if(!enableHorizontal && enableVertical && !enableZ)
			{
				transform.position = originalCamPos + new Vector3(0, y , 0);
			}
			else if(enableHorizontal && enableVertical && !enableZ)
			{
				transform.position = originalCamPos + new Vector3(x, y , 0);
			}
			else if(enableHorizontal && !enableVertical && enableZ)
			{
				transform.position = originalCamPos + new Vector3(x, 0 , z);
			}
			else if(!enableHorizontal && enableVertical && enableZ)
			{
				transform.position = originalCamPos + new Vector3(0, y , z);
			}
			else if(!enableHorizontal && !enableVertical && enableZ)
			{
				transform.position = originalCamPos + new Vector3(0, 0 , z);
			}
			else if(enableHorizontal && enableVertical && enableZ)
			{
				transform.position = originalCamPos + new Vector3(x, y , z);
			}
			yield return null;
		}
		
		// The last frame may still carry a small offset, so the home position is set again after
		// the loop.
		transform.position = originalCamPos;

		isInShake = false;
	}
}
