using UnityEngine;
using UnityEngine.UI;

public class GiftCodePopupController : MonoBehaviour {

    public InputField Text;
    public Popup popup;

    bool requesting = false;

    // Use this for initialization
    void Start () {
		
	}

    /// <summary>
    /// Clears the input on failure so the user can retype; on success the popup closes.
    /// </summary>
    public void RedeemButton()
    {
        // Set while the request is pending and cleared in the callback, whatever the result; a tap
        // meanwhile sends nothing.
        if (requesting)
        {
            return;
        }
        requesting = true;
        GlobalFunction.RequestGiftCode(Text.text,
                delegate (bool success) {
                    requesting = false;
                    if (success)
                    {
                        popup.hide();
                        return;
                    }

                    Text.text = string.Empty;
                });
    }

    public static GiftCodePopupController ShowPopup()
    {
        return UniGOFunc.InstantiatePopupAdsSize<GiftCodePopupController>("Gift Code");
    }
}
