/*
 * Toggles the left-hand or right-hand control setting with two buttons and shows only the one for
 * the saved mode. Clicking that button switches to the other mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingControlButton : MonoBehaviour {

    Button leftHand, rightHand;

    public bool resetScene = false;
    private bool hasChanged;

    // Use this for initialization
    void Start () {
		leftHand = transform.Find ("HandLeft").GetComponentInChildren<Button> ();
		rightHand = transform.Find ("HandRight").GetComponentInChildren<Button> ();
		leftHand.onClick.AddListener (delegate {
			setLeftHand(false);
		});
		rightHand.onClick.AddListener (delegate {
			setLeftHand(true);
		});
        setLeftHand(GamePref.isLeftHand());
        // setLeftHand above marks a change, so this line clears it. Only user clicks then make
        // OnDisable reload the playing scene.
        hasChanged = false;
    }

	public void setLeftHand(bool isLeftHand){
		GamePref.setLeftHand (isLeftHand);
		leftHand.gameObject.SetActive (isLeftHand);
		rightHand.gameObject.SetActive (!isLeftHand);

        hasChanged = true;
	}

    private void OnDisable()
    {
        if(resetScene && hasChanged)
        {
            SceneManager.playingScene();
        }
    }
}
