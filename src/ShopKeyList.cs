/*
 * Fixed key packs bought with coins. Buy checks the balance, moves coins into keys, redraws coin
 * and key views, and reports the result to the caller.
 */
using UnityEngine;
using System;

public class ShopKeyList
{
    public static Item[] Items = new Item[]
    {
        new Item()
        {
            Index = 0,
            Key = 5,
            CoinPrice = 20
        },
        new Item()
        {
            Index = 1,
            Key = 15,
            CoinPrice = 50
        },
        new Item()
        {
            Index = 2,
            Key = 50,
            CoinPrice = 150
        }
    };

    public class Item
    {
        public int Index;
        public int Key;
        public int CoinPrice;

        /// <summary>
        /// onFinish is called on both paths without a null check, so callers must pass one.
        /// Example: with 40 coins, pack 1 (50 coins) fails and nothing changes, while pack 0 leaves
        /// 20 coins and adds 5 keys.
        /// </summary>
        public void Buy(Action<bool> onFinish)
        {
            if (GamePref.getCoin() >= CoinPrice)
            {
                GamePref.addCoin(-CoinPrice);
                PlayLifePref.AddFullKey(Key);

                CoinController.UpdateUIAll();
                PlayLifeViewController.UpdateUIAll();

                onFinish(true);
            }
            else
            {
                Debug.Log("Not enough Coin");
                onFinish(false);
            }
        }
    }
}
