using UnityEngine;

/// <summary>
/// Walks a stickman back and forth between where it stands and distance away, at speed.
/// </summary>
public class StickmanMover : MonoBehaviour {

	public Vector3 distance;
	public float speed = 120;

	void Start () {
		resetPosition();
	}

	/// <summary>
	/// Starts the walk again from the current position.
	/// </summary>
	public void resetPosition() {
		foreach (var tween in GetComponents<iTween>()) {
			Destroy(tween);
		}
		iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + distance, "easeType", "linear", "speed", speed, "loopType", iTween.LoopType.pingPong));
	}
}
