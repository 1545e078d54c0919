using UnityEngine;

/// <summary>
/// Keeps the BoxCollider2D of this part the size and place of its rect.
/// </summary>
public class BoxColliderFitter : MonoBehaviour {

	void Update () {
		RectTransform rect = transform as RectTransform;
		BoxCollider2D box = GetComponent<BoxCollider2D>();
		box.size = rect.rect.size;
		box.offset = rect.rect.center;
	}
}
