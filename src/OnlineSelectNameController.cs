/*
 * Name-entry popup. Start fills the field with the stored username and focuses it. OK raises
 * onOKButton with the text unless it is blank, and startPopup ties that event to a caller's
 * callback and closes the popup afterwards.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

public class OnlineSelectNameController : MonoBehaviour
{
    [Serializable]
    public class InputEvent : UnityEvent<string>{}

    public static bool forceRename = false;

    public InputField inputField;
    public InputEvent onOKButton = new InputEvent();

	// Use this for initialization
	void Start ()
    {
        // Resets the static flag each time a popup instance starts.
        forceRename = false;

        inputField.text = FOnUsername.getUsername();
        inputField.Select();
        inputField.ActivateInputField();
    }

    public void OK()
    {
        // Whitespace-only input is rejected, but the untrimmed text is what gets passed on.
        if(inputField.text.Trim().Length == 0){
            return;
        }
        onOKButton.Invoke(inputField.text);
    }

    public void startPopup(Action<string> onCompleted)
    {
        show();
        // Each startPopup call replaces the callback of the one before.
        onOKButton.RemoveAllListeners();
        onOKButton.AddListener((string str) => {
            onCompleted(str);
            hide();
            });
    }

    public void show(){
        gameObject.SetActive(true);
    }

    public void hide(){
        gameObject.SetActive(false);
    }
}
