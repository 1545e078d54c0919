using UnityEngine;

/// <summary>
/// Keeps the CapsuleCollider2D of this part the size and place of its rect.
/// </summary>
public class CapsuleColliderFitter : MonoBehaviour {

	void Update () {
		RectTransform rect = transform as RectTransform;
		CapsuleCollider2D capsule = GetComponent<CapsuleCollider2D>();
		capsule.size = rect.rect.size;
		capsule.offset = rect.rect.center;
	}
}
