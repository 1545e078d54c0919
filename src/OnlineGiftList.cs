/*
 * Holds the wait for each gift slot and turns a gift index into fixed item and coin amounts. An
 * index outside 0 to 5 matches no branch and grants nothing. The private overload adds each
 * positive amount to the saved inventory, then redraws every coin display.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public static class OnlineGiftList
{
    /// <summary>
    /// Seconds of unscaled online time, counted from the previous claim, that slot i needs before
    /// it can be claimed.
    /// </summary>
    public static float[] packagesTime = new float[6] { 600f, 600f, 600f, 600f, 600f, 600f };

    public static void applyReward(int index)
    {
        // coin
        if (index == 0) applyReward(0, 0, 0, 0, 100);
        // coin
        if (index == 1) applyReward(0, 0, 0, 0, 200);
        // freeze
        if (index == 2) applyReward(0, 0, 0, 2, 0);
        // shield
        if (index == 3) applyReward(0, 0, 2, 0, 0);
        // health
        if (index == 4) applyReward(2, 0, 0, 0, 0);
        // coin
        if (index == 5) applyReward(0, 0, 0, 0, 500);
    }

    /// <summary>
    /// Zero amounts are skipped, so only the granted stores change. Coin views are redrawn even
    /// when no coins were given.
    /// </summary>
    static void applyReward(int health, int superdamage, int shield, int freeze, int coin)
    {
        if (health > 0) ItemPref.addHealthItem(health);
        if (superdamage > 0) ItemPref.addSuperDamageItem(superdamage);
        if (shield > 0) ItemPref.addShieldItem(shield);
        if (freeze > 0) ItemPref.addFreezeItem(freeze);
        if (coin > 0) GamePref.addCoin(coin);

        foreach (CoinController Coin in UnityEngine.Object.FindObjectsOfType<CoinController>())
        {
            Coin.updateUI();
        }
    }
}
