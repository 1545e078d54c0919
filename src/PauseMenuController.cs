/*
 * Freezes game time while this menu is active by setting Time.timeScale to 0 when enabled, and
 * restores it to 1 when disabled.
 */
using UnityEngine;

public class PauseMenuController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    private void OnDisable()
    {
        Time.timeScale = 1f;
    }

    private void OnEnable()
    {
        Time.timeScale = 0f;
    }
}
