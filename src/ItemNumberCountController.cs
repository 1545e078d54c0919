/*
 * Shows how many of one consumable item the player holds, read from ItemPref, and switches between
 * a count display and a price display. The count refreshes on Start and on every OnEnable, and
 * ItemPanelController.UpdateItemNumber calls UpdateNumberCount on each instance after the stock
 * changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemNumberCountController : MonoBehaviour
{
    /// <summary>
    /// Matched case-insensitively against health, superdamage, shield or freeze; any other value
    /// leaves the count at 0, so the price layout is shown.
    /// </summary>
    public String type;

    // Start is called before the first frame update
    void Start()
    {
        UpdateNumberCount();
    }

    private void OnEnable()
    {
        UpdateNumberCount();
    }

    public void UpdateNumberCount()
    {
        Transform priceLayout = transform.Find("PriceLayout");
        Transform priceBackground = transform.Find("PriceBackground");
        Transform number = transform.Find("Number");
        Text numberText = number.GetComponentInChildren<Text>(true);
        int numberInt = 0;

        if (type.Equals("health", StringComparison.OrdinalIgnoreCase))
        {
            numberInt = ItemPref.getHealthItem();
        }
        else if (type.Equals("superdamage", StringComparison.OrdinalIgnoreCase))
        {
            numberInt = ItemPref.getSuperDamageItem();
        }
        else if (type.Equals("shield", StringComparison.OrdinalIgnoreCase))
        {
            numberInt = ItemPref.getShieldItem();
        }
        else if (type.Equals("freeze", StringComparison.OrdinalIgnoreCase))
        {
            numberInt = ItemPref.getFreezeItem();
        }
        numberText.text = "" + numberInt;
        if (numberInt > 0)
        {
            priceLayout.gameObject.SetActive(false);
            number.gameObject.SetActive(true);
        }
        else
        {
            priceLayout.gameObject.SetActive(true);
            number.gameObject.SetActive(false);
        }
    }
}
