/*
 * ReleaseParticles detaches every particle system in this object's hierarchy to the scene root. It
 * schedules each one for destruction after LifeTime seconds, so they outlive this object.
 */
using UnityEngine;

public class ParticlesToWorldspace : MonoBehaviour {

    public float LifeTime;

	void Start () {
		
	}
	
	public void ReleaseParticles () {
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles) {
            particle.transform.SetParent(null);
            Destroy(particle.gameObject, LifeTime);
        }
    }
}
