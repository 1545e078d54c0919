using UnityEngine;

/// <summary>
/// Health item picked up by an arrow; once it has an owner it flies to it and disappears.
/// </summary>
public class HealthItemController : MonoBehaviour {

	public float duration = 0.7f;

	public void setOwner(GameObject owner) {
		// Taken only once: the item stops reporting contacts.
		foreach (var coll in GetComponentsInChildren<Collider2D>()) {
			coll.enabled = false;
		}
		iTween.MoveTo(gameObject, iTween.Hash("position", owner.transform.position, "easeType", "linear", "time", duration));
		Destroy(gameObject, duration);
	}
}
