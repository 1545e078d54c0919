using UnityEngine;

/// <summary>
/// Colors (Graphics) wouldn't be changed by parent's change even if this component is applied to.
/// </summary>
public class ChangeExclude : MonoBehaviour {

	/// <summary>
	/// Empty on purpose: raycastTarget in the save-me menus only checks whether this component is
	/// present.
	/// </summary>
	void Start () {
		
	}

	void Update () {
		
	}
}
