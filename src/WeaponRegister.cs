using UnityEngine;

/// <summary>
/// Marks a weapon part shown only while the registered weapon Identity is in use.
/// </summary>
public class WeaponRegister : MonoBehaviour {
	public int Identity;
}
