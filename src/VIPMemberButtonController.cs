using UnityEngine;

public class VIPMemberButtonController : MonoBehaviour
{
    public static VIPMemberButtonController i;

    /// <summary>
    /// Subscribes without ever unsubscribing; the null check skips the update after this object is
    /// destroyed.
    /// </summary>
    void Start()
    {
        GamePref.OnVipMemberStatusChanged += () =>
        {
            if (this != null)
            {
                UpdateUI();
            }
        };
    }

    private void OnEnable()
    {
        UpdateUI();
        i = this;
    }

    /// <summary>
    /// Hides the button for VIP members and shows it otherwise.
    /// </summary>
    public void UpdateUI()
    {
        if (GamePref.isVipMember.getValue())
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    public void ButtonClicked()
    {
        VIPMemberPopupController.ShowPopup(() => { });
    }
}
