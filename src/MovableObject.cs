using UnityEngine;

/// <summary>
/// Moves this object at speed to child 0 of points, then between children 0 and 1 with iTween
/// in loopType.
/// </summary>
public class MovableObject : MonoBehaviour {

	public float speed;
	public iTween.LoopType loopType;
	public Transform points;

	void Start () {
		iTween.MoveTo(gameObject, iTween.Hash("position", points.GetChild(0).position, "easeType", "linear", "speed", speed, "oncomplete", "moveBetweenPoints"));
	}

	void moveBetweenPoints() {
		iTween.MoveTo(gameObject, iTween.Hash("position", points.GetChild(1).position, "easeType", "linear", "speed", speed, "loopType", loopType));
	}

	public void stopMove() {
		foreach (var tween in GetComponents<iTween>()) {
			Destroy(tween);
		}
		Destroy(this);
	}
}
