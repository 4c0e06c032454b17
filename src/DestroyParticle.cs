using UnityEngine;

public class DestroyParticle : MonoBehaviour {
	public bool justDisactive;
    public ParticleSystem[] particles;
    private int particleCount;
    
    public float time;
    // Use this for initialization
    void Start()
    {
        if (time > 0)
        {
            // With a positive time the object always dies after 1.5 s, no matter what time is set
            // to.
            Invoke("Dismiss", 1.5f);
            return; 
        }
        if (particles.Length <= 0)
        {
            particles = GetComponentsInChildren<ParticleSystem>();
        }
        particleCount = particles.Length;
    }

    public void Dismiss()
    {
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (time > 0)
        {
            return;
        }
        // When every particle system has finished, the object is either hidden for reuse or
        // destroyed.
        if (particleCount <= 0)
        {
	        if(justDisactive) {
				this.gameObject.SetActive(false);
			}else{
	            Destroy(this.gameObject);
	        }
        }

        foreach (ParticleSystem p in particles)
        {
            // A system that is already dead is counted again on every frame, so the count can
            // reach zero before all systems have finished.
            if (!p.IsAlive())
            {
                particleCount--;
            }
        }

    }
}
