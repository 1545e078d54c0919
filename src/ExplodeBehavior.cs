using UnityEngine;

/// <summary>
/// Grenade explosion effect of the trial animation.
/// </summary>
public class ExplodeBehavior : MonoBehaviour {

	public void PlayParticle() {
		foreach (var particle in GetComponentsInChildren<ParticleSystem>(true)) {
			particle.Play();
		}
	}
}
