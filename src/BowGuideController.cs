using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Aiming guide: its children are dots laid along the path a shot would take.
/// </summary>
public class BowGuideController : MonoBehaviour {

	public float timeStep = 0.1f;	// flight time between two dots

	/// <summary>
	/// Shows the path from this point for start velocity v under acceleration a.
	/// </summary>
	public void preview(Vector2 v, Vector2 a, Color color) {
		gameObject.SetActive(true);
		for (int i = 0; i < transform.childCount; i++) {
			Transform dot = transform.GetChild(i);
			float t = (i + 1) * timeStep;
			dot.position = transform.position + (Vector3)(v * t + a * (t * t / 2));
			Image image = dot.GetComponent<Image>();
			if (image != null) {
				image.color = color;
			}
		}
	}

	public void hide() {
		gameObject.SetActive(false);
	}
}
