using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A shot projectile: flies from its speed along its facing under gravity, and raises onHit on
/// its first contact.
/// </summary>
public class ArrowController : MonoBehaviour {

	[System.Serializable]
	public class ArrowEvent : UnityEvent<float, ArrowController, Collision2D> {}
	public ArrowEvent onHit = new ArrowEvent();

	public float damage = 40;
	public float destroyDelay = 1;

	private Rigidbody2D body;
	private Vector2 velocity;
	private bool flying;
	private bool hit;
	private bool stuck;

	void Awake () {
		body = GetComponentInChildren<Rigidbody2D>();
	}

	Vector2 gravity {
		get {
			return Physics2D.gravity * (body == null ? 1 : body.gravityScale);
		}
	}

	public void shot(float speed) {
		// The local x axis in world space already carries the mirroring of a flipped arrow.
		velocity = ((Vector2)transform.TransformVector(Vector3.right)).normalized * speed;
		flying = true;
	}

	/// <summary>
	/// Speed that carries a shot at angle (degrees) from here to destination; NaN when the
	/// destination is unknown or out of reach at that angle.
	/// </summary>
	public float angleToSpeedToDestination(float angle, Vector3 destination) {
		float dx = destination.x - transform.position.x;
		float dy = destination.y - transform.position.y;
		float cos = Mathf.Cos(angle * Mathf.Deg2Rad);
		float sin = Mathf.Sin(angle * Mathf.Deg2Rad);
		if (float.IsNaN(dx) || float.IsNaN(dy) || dx * cos <= 0) {
			return float.NaN;
		}
		// From dx = v cos t and dy = v sin t + g t^2 / 2; a negative root gives NaN.
		return Mathf.Sqrt(gravity.y * dx * dx / (2 * cos * cos * (dy - dx * sin / cos)));
	}

	void Update () {
		if (!flying || (body != null && body.bodyType == RigidbodyType2D.Static)) {
			return;
		}
		float dt = Time.deltaTime;
		transform.position += (Vector3)(velocity * dt + gravity * (dt * dt / 2));
		velocity += gravity * dt;
		if (body != null) {
			body.velocity = velocity;
		}
		float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler(0, 0, transform.lossyScale.x < 0 ? angle - 180 : angle);
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (hit) {
			return;
		}
		hit = true;
		flying = false;
		if (body != null) {
			body.velocity = Vector2.zero;
		}
		// The arrow sticks to what it hit and moves with it.
		transform.SetParent(coll.collider.transform);
		onHit.Invoke(damage, this, coll);
		if (!stuck) {
			Destroy(gameObject, destroyDelay);
		}
	}

	/// <summary>
	/// Keeps a landed arrow in place instead of removing it after destroyDelay.
	/// </summary>
	public void stopDestroy() {
		stuck = true;
	}
}
