/*
 * A maintenance alert popup that shows a localized message formatted with time. Hiding the popup
 * disables the object, and OnDisable destroys it, so each alert is used once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ServerDisconnectedAlertController : MonoBehaviour
{
    public float time;
    public Text Description;
    public Popup popup;

    private void Start()
    {
        // The localized text needs a {0} slot for time to appear.
        Description.text = string.Format(GameLanguage.getText("OnlineServerMaintenanceDescription"), time);
    }

    public static ServerDisconnectedAlertController ShowPopup()
    {
        return UniGOFunc.InstantiatePopup<ServerDisconnectedAlertController>("Server Disconnected Alert");
    }

    public void ButtonClicked()
    {
        popup.hide();
    }

    private void OnDisable()
    {
        Destroy(gameObject);
    }
}
