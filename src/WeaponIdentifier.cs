using UnityEngine;

/// <summary>
/// Marks a weapon part by the weapon id it belongs to (0 normal arrow, 1 super arrow).
/// </summary>
public class WeaponIdentifier : MonoBehaviour {
	public int identifier;
}
