/*
 * Shows the VIP button only to players who are not VIP, rechecking on enable and whenever GamePref
 * reports a VIP change, and opens the VIP popup on click.
 */
using UnityEngine;

public class VIPMemberButtonController : MonoBehaviour
{
    /// <summary>
    /// Holds the instance enabled most recently.
    /// </summary>
    public static VIPMemberButtonController i;
    System.Action onVipMemberStatusChanged;

    /// <summary>
    /// Subscribes here and unsubscribes in OnDestroy; the null check skips the update after this
    /// object is destroyed.
    /// </summary>
    void Start()
    {
        onVipMemberStatusChanged = () =>
        {
            if (this != null)
            {
                UpdateUI();
            }
        };
        // The subscription lasts while the object is inactive, so a hidden button can still
        // reappear when VIP status is lost.
        GamePref.OnVipMemberStatusChanged += onVipMemberStatusChanged;
    }

    void OnDestroy()
    {
        GamePref.OnVipMemberStatusChanged -= onVipMemberStatusChanged;
    }

    private void OnEnable()
    {
        UpdateUI();
        i = this;
    }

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
