/*
 * Restore-purchase button that destroys itself once a restore is recorded. It checks each time it
 * is enabled and whenever UpdateUIAll runs. Clicks hand off to GlobalFunction.RestorePurchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestorePurchaseButtonController : MonoBehaviour
{
    public RestorePurchaseButtonController()
    {

    }

    void Start()
    {

    }

    private void OnEnable()
    {
        UpdateUI();
    }

    private void UpdateUI()
    {
        if (RestorePurchasePref.isRestoredPurchase())
        {
            Destroy(gameObject);
        }
    }

    public void ButtonClicked()
    {
        GlobalFunction.RestorePurchase();
    }

    public static void UpdateUIAll()
    {
        foreach (RestorePurchaseButtonController button in FindObjectsOfType<RestorePurchaseButtonController>())
        {
            button.UpdateUI();
        }
    }
}
