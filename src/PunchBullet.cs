/*
 * Moves a projectile along x on each physics step until its lifetime runs out. A Monster it hits
 * is destroyed with an explosion. On ground, bullet or oil tank colliders the projectile only
 * plays a hit effect and destroys itself.
 */
using UnityEngine;

public class PunchBullet : MonoBehaviour {

    public float maxTime;
    public float moveDelta;
    private float elapsedTime = 0;
    /// <summary>
    /// With maxTime 1 and a 0.02 fixed step it moves for about 50 steps, so it covers about 50 ×
    /// moveDelta in x.
    /// </summary>
    void FixedUpdate () 
    {
        if (elapsedTime < maxTime)
        {
            elapsedTime += Time.fixedDeltaTime;
            transform.position += new Vector3(moveDelta, 0, 0);
        }
        else
        {
            Destroy(this.gameObject);
            // Disabling stops any further FixedUpdate calls before the deferred Destroy takes
            // effect.
            this.enabled = false;
        }
	}


    void OnCollisionEnter(Collision other)
    {
        // Colliders with other tags are ignored, and the bullet keeps flying through them.
        if (other.collider.tag == TagManager.Monster)
        {
            HandleDestroyBlock(other.collider);
        }
        else if(other.collider.CompareTag(TagManager.Ground)
            || other.collider.CompareTag(TagManager.Bullet) 
            || other.collider.CompareTag(TagManager.OilTank))
        {
            HitBlock();
        }
    }

    void HandleDestroyBlock(Collider other)
    {
        Destroy(other.gameObject);
        Transform explosion = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("baozha");
        // The explosion is centred on the monster, raised 0.1, and moved back on z by half the
        // monster's x width.
        explosion.position = other.bounds.center + new Vector3(0, 0.1f, -other.bounds.size.x *  0.5f);
        // The collider is disabled once its bounds are read, so it cannot trigger again before the
        // destroy takes effect.
        other.enabled = false;
        
        Object effect = Resources.Load("Beasts/pengzhuang 1");
        GameObject hitEffect = (GameObject)Instantiate(effect);
        // The hit effect appears at the bullet's own collider centre, not at the point of contact.
        hitEffect.transform.position =  this.collider.bounds.center;
        
        effect = null;

        SoundManager.PlayExposionSound();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Same effect and sound as a monster hit, but the object that was hit is left in place.
    /// </summary>
    void HitBlock()
    {
        Object effect = Resources.Load("Beasts/pengzhuang 1");
        GameObject hitEffect = (GameObject)Instantiate(effect);
        hitEffect.transform.position =  this.collider.bounds.center;
        
        effect = null;

        SoundManager.PlayExposionSound();
        Destroy(this.gameObject);
    }
}
