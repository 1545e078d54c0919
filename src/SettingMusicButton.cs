/*
 * Switches sound on and off with a pair of buttons. ON is shown while sound is enabled and
 * clicking it disables sound, OFF does the reverse, and Start shows the button for the saved
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingMusicButton : MonoBehaviour {

	Button musicOnButton,musicOffButton;

	// Use this for initialization
	void Start () {
		musicOnButton = transform.Find ("ON").GetComponentInChildren<Button> ();
		musicOffButton = transform.Find ("OFF").GetComponentInChildren<Button> ();
		musicOnButton.onClick.AddListener (delegate {
			enableSound (false);
		});
		musicOffButton.onClick.AddListener (delegate {
			enableSound (true);
		});
		enableSound (SoundButtonController.isSoundEnable ());
	}

	private void enableSound(bool enable){
		musicOnButton.gameObject.SetActive (enable);
		musicOffButton.gameObject.SetActive (!enable);
		SoundButtonController.enableSound (enable);
	}
}
