/*
 * Shows which hand the controls are set for, by activating either the "LeftHand" or the
 * "RightHand" child. setLeftHand saves the choice through GamePref and refreshes the display.
 */
using UnityEngine;

public class HandControlButton : MonoBehaviour {

    private Transform rightHand;
    private Transform lefthand;

    // Use this for initialization
    void Start () {
        // Children are looked up once in Start, and updateUI depends on them.
        rightHand = transform.Find("RightHand");
        lefthand = transform.Find("LeftHand");
        updateUI();
    }

    public void setLeftHand (bool isLeftHand) {
        GamePref.setLeftHand(isLeftHand);
        updateUI();
    }

    private void updateUI () {
        if (GamePref.isLeftHand())
        {
            lefthand.gameObject.SetActive(true);
            rightHand.gameObject.SetActive(false);
        }
        else {
            lefthand.gameObject.SetActive(false);
            rightHand.gameObject.SetActive(true);
        }
    }
}
