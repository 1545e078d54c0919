using UnityEngine;

/// <summary>
/// Blood burst: its particles spray at angle for duration seconds at rateOverTimeScale times their
/// rate, and the object is gone once the last drop has lived lifeTime.
/// </summary>
public class BloodController : MonoBehaviour {

	public float angle;
	public float duration = 0.5f;
	public float rateOverTimeScale = 1;
	public float lifeTime = 1;

	void Start () {
		// angle turns the rotation set by whoever placed the blood
		transform.rotation = transform.rotation * Quaternion.Euler(0, 0, angle);
		foreach (var particle in GetComponentsInChildren<ParticleSystem>(true)) {
			var emission = particle.emission;
			emission.rateOverTimeMultiplier *= rateOverTimeScale;
			particle.Play();
		}
		Invoke("stopBlood", duration);
		Destroy(gameObject, duration + lifeTime);
	}

	void stopBlood() {
		foreach (var particle in GetComponentsInChildren<ParticleSystem>(true)) {
			particle.Stop();
		}
	}
}
