using UnityEngine;

/// <summary>
/// Damage multiplier of a colliding object; objects without it count as 1.
/// </summary>
public class ColliderShapness : MonoBehaviour {
	public float sharpness = 1;
}
