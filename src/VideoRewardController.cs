/*
 * Offers a reward popup after a successful rewarded video: UpdateContent picks two item kinds and
 * a coin amount at random, the popup shows them, and collectButton grants them once. One live
 * instance is tracked in the static instance field. The field is set in Awake, filled from the
 * Resources prefab when empty, and cleared when that instance is destroyed. The picked items and
 * coins wait in items and numberOfCoin between UpdateContent and collectButton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class VideoRewardController : MonoBehaviour
{
    public VideoRewardItemContentController item1;
    public VideoRewardItemContentController item2;
    public VideoRewardController.ItemInfo[] itemsInfo;
    public VideoRewardCoinContentController coinItem;
    private VideoRewardController.ItemInfo[] items;
    private int numberOfCoin;
    public static VideoRewardController instance;

    private void Awake()
    {
        VideoRewardController.instance = this;
    }

    /// <summary>
    /// Does nothing unless a video ad is ready, and shows the reward only when the ad callback
    /// reports success.
    /// </summary>
    public static void potentialVideoReward()
    {
        if (!GlobalFunction.checkreadyvideoads())
            return;
        GlobalFunction.itemVideoRewardAds(() => { }, success =>
        {
            if (!success)
                return;
            VideoRewardController.showVideoReward();
        });
    }

    public static void showVideoReward()
    {
        if (VideoRewardController.instance == null)
        {
            VideoRewardController.instance = VideoRewardController.newVideoRewardView();
        }

        VideoRewardController.instance.UpdateContent();
        VideoRewardController.instance.GetComponent<Popup>().show();
    }

    private static VideoRewardController newVideoRewardView()
    {
        VideoRewardController prefab = Resources.Load<VideoRewardController>("VideoReward");
        // The view is placed under the canvas with the highest sortingOrder; with no canvas in the
        // scene, LastOrDefault yields null and this throws.
        VideoRewardController view = UnityEngine.Object.Instantiate<VideoRewardController>(prefab,
            UnityEngine.Object
                .FindObjectsOfType<Canvas>()
                .OrderBy(canvas => canvas.sortingOrder).LastOrDefault()
                .transform, false);
        VideoRewardController.instance = view;
        return view;
    }

    /// <summary>
    /// Picks two random items and a coin amount. This needs at least two entries in itemsInfo, or
    /// indexing shuffled[1] throws.
    /// </summary>
    public void UpdateContent()
    {
        foreach (VideoRewardController.ItemInfo itemInfo in this.itemsInfo)
        {
            // subID is a random sort key from 0 to 99, so ordering by it shuffles the list, with
            // ties kept in array order.
            itemInfo.subID = UnityEngine.Random.Range(0, 100);
            itemInfo.updateCurrentItemNumber();
        }

        IEnumerable<VideoRewardController.ItemInfo> source =
            this.itemsInfo
            .Where(itemInfo => itemInfo.currentItemNumber < 5);
        // Items with fewer than 5 in stock are preferred, but if fewer than two qualify, every
        // item is used.
        if (source.Count() < 2)
            source = this.itemsInfo;
        VideoRewardController.ItemInfo[] shuffled = source
            .OrderBy(item => item.subID)
            .ToArray();
        float multiplier = UnityEngine.Random.Range(1f, 2f);
        VideoRewardController.ItemInfo firstItem = shuffled[0];
        VideoRewardController.ItemInfo secondItem = shuffled[1];
        float[] shares = this.randomValue(3);
        // Lerp clamps its t to 0..1, so each count is 1 to 3; for example, share 0.4 with
        // multiplier 1.5 gives t 0.6, Lerp 1.8004 and a count of 2.
        int firstCount = Mathf.CeilToInt(Mathf.Lerp(0.001f, 3f, shares[0] * multiplier));
        int secondCount = Mathf.CeilToInt(Mathf.Lerp(0.001f, 3f, shares[1] * multiplier));
        // Coins come out as 100 or 200; for example, share 0.2 with multiplier 1.5 gives t 0.3,
        // Lerp 0.6007 and ceiling 1, so 100 coins.
        int coins = Mathf.CeilToInt(Mathf.Lerp(0.001f, 2f, shares[2] * multiplier)) * 100;
        firstItem.collectNumber = firstCount;
        secondItem.collectNumber = secondCount;
        this.items = new VideoRewardController.ItemInfo[2] { firstItem, secondItem };
        this.numberOfCoin = coins;
        this.coinItem.setValue(this.numberOfCoin);
        this.item1.setValue(firstItem.collectNumber, firstItem.sprite);
        this.item2.setValue(secondItem.collectNumber, secondItem.sprite);
    }

    private float[] randomValue(int length)
    {
        // Returns values that sum to 1; for example, draws of 0.2, 0.4 and 0.2 sum to 0.8 and
        // become 0.25, 0.5 and 0.25.
        float[] values = new float[length];
        float sum = 0.0f;
        for (int index = 0; index < length; ++index)
        {
            values[index] = UnityEngine.Random.Range(0.0f, 1f);
            sum += values[index];
        }

        for (int index = 0; index < length; ++index)
            values[index] /= sum;
        return values;
    }

    public void collectButton()
    {
        this.GetComponent<Popup>().hide();
        // items is null until UpdateContent runs and again after a collect, so a second tap grants
        // nothing.
        if (this.items == null)
            return;
        if (this.numberOfCoin > 0)
        {
            GamePref.addCoin(this.numberOfCoin);
            CoinController.UpdateUIAll(0.0f, 0.6f);
        }

        foreach (VideoRewardController.ItemInfo itemInfo in this.items)
            itemInfo.addItem();
        this.items = null;
        this.numberOfCoin = 0;
    }

    private void OnDestroy()
    {
        // Only the tracked instance clears the field, so destroying another copy leaves it alone.
        if (!(VideoRewardController.instance == this))
            return;
        VideoRewardController.instance = null;
    }

    [Serializable]
    public class ItemInfo
    {
        public string name;
        public Sprite sprite;
        /// <summary>
        /// The per-roll values are kept out of serialization, so only name and sprite come from the
        /// inspector.
        /// </summary>
        [NonSerialized] public int subID;
        [NonSerialized] public int collectNumber;
        [NonSerialized] public int currentItemNumber;

        public void addItem()
        {
            if (this.collectNumber <= 0)
                return;
            // Any name other than health, super damage or shield is counted as a freeze item.
            if (this.name.Equals("health"))
                ItemPref.addHealthItem(this.collectNumber);
            else if (this.name.Equals("super damage"))
                ItemPref.addSuperDamageItem(this.collectNumber);
            else if (this.name.Equals("shield"))
                ItemPref.addShieldItem(this.collectNumber);
            else
                ItemPref.addFreezeItem(this.collectNumber);
            // Every ItemNumberCountController in the scene refreshes its count after the grant.
            foreach (ItemNumberCountController itemNumberCountController in UnityEngine.Object
                         .FindObjectsOfType<ItemNumberCountController>())
                itemNumberCountController.UpdateNumberCount();
        }

        public void updateCurrentItemNumber()
        {
            if (this.name.Equals("health"))
                this.currentItemNumber = ItemPref.getHealthItem();
            else if (this.name.Equals("super damage"))
                this.currentItemNumber = ItemPref.getSuperDamageItem();
            else if (this.name.Equals("shield"))
                this.currentItemNumber = ItemPref.getShieldItem();
            else
                this.currentItemNumber = ItemPref.getFreezeItem();
        }
    }
}
