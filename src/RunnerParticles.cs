using UnityEngine;

/// <summary>
/// The runner's particle effects: the running particle systems in its children, and a death
/// effect set on the prefab.
/// </summary>
public class RunnerParticles : MonoBehaviour {
    public ParticleSystem deadEffect;

    public void StopMoveParticles() {
        foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) {
            if (p != deadEffect) {
                p.Stop();
            }
        }
    }

    public void PlayDeadEffect() {
        if (deadEffect != null) {
            deadEffect.Play();
        }
    }
}
