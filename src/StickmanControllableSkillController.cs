using UnityEngine;

/// <summary>
/// Added to an archer that has a controllable skill prefab; Archer is the archer it serves.
/// </summary>
public class StickmanControllableSkillController : MonoBehaviour {
	[System.NonSerialized]
	public StickmanArcherController Archer;
}
