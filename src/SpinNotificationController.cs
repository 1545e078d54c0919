using UnityEngine;

/// <summary>
/// Reminds the player of the free spin, at most once per local calendar day.
/// </summary>
public class SpinNotificationController : MonoBehaviour
{
    /// <summary>
    /// Holds the date the reminder was last shown, formatted dd/MM/yyyy.
    /// </summary>
    private static string SpinNotificationKey = "SpinNotification";

    public Popup popup;

    public void SpinButton()
    {
        SceneManager.spin();
    }

    public void CloseButton()
    {
        popup.hide();
    }

    void OnDisable()
    {
        Destroy(gameObject);
    }

    public static bool isAvailable()
    {
        string today = System.DateTime.Now.ToString("dd/MM/yyyy");
        return !PlayerPrefs.GetString(SpinNotificationKey, string.Empty).Equals(today);
    }

    /// <summary>
    /// Records today before showing, so the reminder is not shown again the same day.
    /// </summary>
    public static SpinNotificationController show()
    {
        PlayerPrefs.SetString(SpinNotificationKey, System.DateTime.Now.ToString("dd/MM/yyyy"));
        PlayerPrefs.Save();

        SpinNotificationController controller = UniGOFunc.InstantiatePopup<SpinNotificationController>("Spin Notification");
        controller.popup.show();
        return controller;
    }
}
