using UnityEngine;

/// <summary>
/// Shield around a character; its collider stops arrows until it expires after duration seconds.
/// </summary>
public class ShieldController : MonoBehaviour {

	public float duration = 5;

	// duration is read here, so a value set right after Instantiate is used
	void Start () {
		Destroy(gameObject, duration);
	}
}
