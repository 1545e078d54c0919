using UnityEngine;

/// <summary>
/// Breaking bottle effect of the trial animation.
/// </summary>
public class BottleBreakAnimation : MonoBehaviour {

	public void PlayParticle() {
		foreach (var particle in GetComponentsInChildren<ParticleSystem>(true)) {
			particle.Play();
		}
	}
}
