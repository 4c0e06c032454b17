/*
 * Destroys its own GameObject once timer, counted down each physics step, reaches zero.
 */
using UnityEngine;

public class AmazedMark : MonoBehaviour {
    
    public float timer = 0.2f;
    
    void FixedUpdate()
    {
        timer -= Time.fixedDeltaTime;
        
        if (timer <= 0)
        {
            Destroy(gameObject);
        }
    }
}
