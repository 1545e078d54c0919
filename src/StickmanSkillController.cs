using UnityEngine;

/// <summary>
/// Added to an archer whose animation has a skill clip; Archer is the archer it serves.
/// </summary>
public class StickmanSkillController : MonoBehaviour {
	[System.NonSerialized]
	public StickmanArcherController Archer;
}
