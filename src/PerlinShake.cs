/*
 * Shakes the main camera in x and y with noise from Util.Noise, sampled along a line that starts
 * at a random point. PlayShake stops any running shake, puts the camera back if one was running,
 * and then restarts the coroutine. The coroutine records the camera's home position, offsets it
 * each frame with damped noise, and restores it when time runs out.
 */
using UnityEngine;
using System.Collections;
using Util;

public class PerlinShake : MonoBehaviour 
{
    public bool test;
    public float duration = 0.5f;
    public float speed = 1.0f;
    public float magnitude = 0.1f;
    private bool isInShake;
    private Vector3 originalCamPos;
    public void PlayShake() 
    {
        StopAllCoroutines();
        // A running shake's camera is put back first, so the new one records the same home.
        if(isInShake)
        {
            Camera.main.transform.position = originalCamPos;
        }
        StartCoroutine("Shake");
    }
    
    // Update is called once per frame
    void Update () 
    {
        if(test)
        {
            test = false;
            PlayShake();
        }
    }

    IEnumerator Shake() 
    {
        float elapsed = 0.0f;
        
        // The camera position is read here, after PlayShake has put it back, so a restart still
        // shakes around the same home.
        originalCamPos = Camera.main.transform.position;
        isInShake = true;

        float randomStart= Random.Range(-1000.0f, 1000.0f);

        while (elapsed < duration) 
        {

            elapsed += Time.deltaTime;          
            
            float percentComplete = elapsed / duration;         
            // Full strength for the first half, then a linear fade to 0. At 75% done, 2*0.75-1 =
            // 0.5 halves the offset.
            float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);

            float alpha = randomStart + speed * percentComplete;
			// Each axis reads noise along a different coordinate with the same alpha. The *2-1
			// rescale makes a sample of 0.5 a zero offset.
			float x = Noise.GetNoise(alpha, 0.0, 0.0) * 2.0f - 1.0f;
            float y = Noise.GetNoise(0.0, alpha, 0.0) * 2.0f - 1.0f;          
            x *= magnitude * damper;
            y *= magnitude * damper;
            
            Vector3 pos = new Vector3(x, y, 0);
            Camera.main.transform.position = originalCamPos + pos;
            yield return null;
        }
        
        Camera.main.transform.position = originalCamPos;
        isInShake = false;
    }
}
