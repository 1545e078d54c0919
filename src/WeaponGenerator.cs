using UnityEngine;

/// <summary>
/// Arrow spawn point of a weapon; the archer fires from it while it is active (loaded).
/// </summary>
public class WeaponGenerator : MonoBehaviour {

	// Set when the weapon part is being replaced, since Destroy only takes effect at frame end.
	[System.NonSerialized]
	public bool Destroyed;
	public float angleOffset;
	public RectTransform arrowPrefab;

	private RectTransform _rectTransform;

	public RectTransform rectTransform {
		get {
			if (_rectTransform == null) {
				_rectTransform = GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
}
