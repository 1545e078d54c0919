/*
 * Holds the VIP price text and the day string of the last opened VIP chest, allowing one chest per
 * local calendar day for VIP members.
 */
using System;

public static class VIPMemberPref
{
    public static GameStringPreference Price = new("VIPPrice", "4.99$");
    public static GameStringPreference TodayChest = new("VIPChest", null);

    public static bool isAvailableVIPChestToday()
    {
        if (!GamePref.isVipMember.getValue())
        {
            return false;
        }

        var today = DateTime.Now.ToString("dd/MM/yyyy");
        if (!TodayChest.getValue().Equals(today))
        {
            return true;
        }

        return false;
    }

    public static void OpenVIPChestToday()
    {
        var today = DateTime.Now.ToString("dd/MM/yyyy");
        // The day is recorded before the chest opens, so later checks on the same day return
        // false.
        TodayChest.setValue(today);
        OpenChestPopupController.OpenChest(ShopChestList.VIPChest);
    }
}
