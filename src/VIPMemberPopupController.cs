/*
 * Popup offering VIP membership: ShowPopup creates at most one instance from the Resources prefab,
 * and Start fills the price text. OKButton starts the purchase, whose success callback grants VIP,
 * runs the caller's callback, hides the popup and may open the daily VIP chest.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VIPMemberPopupController : MonoBehaviour
{
    public Popup popup;
    public Text PriceDescriptionText;
    public Action OnBought = () => { };


    // Start is called before the first frame update
    void Start()
    {
        PriceDescriptionText.text =
            string.Format(GameLanguage.getText("VIPPopupButtonDescription"), VIPMemberPref.Price.getValue());
    }

    public void OKButton()
    {
        GlobalFunction.PurchaseVIPMember(() =>
        {
            // VIP status is set first, so the chest check below sees the player as VIP.
            GamePref.UpdateVipMemberStatus(true);
            OnBought();
            popup.hide();
            if (VIPMemberPref.isAvailableVIPChestToday())
            {
                VIPMemberPref.OpenVIPChestToday();
            }
        });
    }

    public static VIPMemberPopupController ShowPopup(Transform parent, Action onBought)
    {
        // Returns null when a popup already exists, so callers must allow for getting no
        // controller.
        if (FindObjectOfType<VIPMemberPopupController>() != null)
        {
            return null;
        }

        var prefab = Resources.Load<VIPMemberPopupController>("VIP Member Popup");
        var controller = Instantiate<VIPMemberPopupController>(prefab, parent, false);
        controller.OnBought += () =>
        {
            onBought();
        };
        return controller;
    }

    public static VIPMemberPopupController ShowPopup(Action onBought)
    {
        return ShowPopup(UniGOFunc.upperCanvas().transform, onBought);
    }
}
