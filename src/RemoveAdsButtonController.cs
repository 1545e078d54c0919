/*
 * Opens the remove-ads popup, reusing the one it made earlier, and destroys itself on Awake when
 * ads are already off.
 */
using UnityEngine;

public class RemoveAdsButtonController : MonoBehaviour
{
    private RemoveAdsPopupController Popup;

    private void Awake()
    {
        if (RemoveAdsPref.IsAdRemoved())
        {
            Destroy(gameObject);
        }
    }

    public void ButtonClicked()
    {
        if (Popup == null) Popup = RemoveAdsPopupController.ShowPopup();
        Popup.Popup.show();
    }
}
