using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Bomb: explodes on its first contact, hurting every living character within radius, then
/// raises onExplode and is gone.
/// </summary>
public class BoomController : MonoBehaviour {

	public float damage = 50;
	public float radius = 200;
	public UnityEvent onExplode = new UnityEvent();

	private bool exploded;

	void OnCollisionEnter2D(Collision2D coll) {
		explode();
	}

	void explode() {
		if (exploded) return;
		exploded = true;
		foreach (var character in FindObjectsOfType<StickmanArcherCharacter>()) {
			Vector2 direction = character.archer.transform.position - transform.position;
			if (character.archer.alive && direction.magnitude <= radius) {
				character.beHit(damage, transform.position, direction);
			}
		}
		onExplode.Invoke();
		Destroy(gameObject);
	}
}
