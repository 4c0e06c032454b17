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
            // With a positive time the object dies after that many seconds.
            Invoke("Dismiss", time);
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

        // Counted afresh each frame: the systems still alive.
        particleCount = particles.Length;
        foreach (ParticleSystem p in particles)
        {
            if (!p.IsAlive())
            {
                particleCount--;
            }
        }

    }
}
