/*
 * Opens the gift code popup when the button is clicked.
 */
using UnityEngine;

public class GiftCodeButtonController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    public void ButtonClicked()
    {
        GiftCodePopupController.ShowPopup();
    }

}
