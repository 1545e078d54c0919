/*
 * Chooses one start-screen notification to show from six candidates, each pairing a count function
 * with a show action. The order in which candidates are tried is an int array of indexes into
 * Notifications. That array is stored as JSON in PlayerPrefs and replaced once per session by the
 * queue GlobalFunction delivers. ShowNotification walks the order as a ring, starting after the
 * slot shown last, and shows the first candidate whose count is above zero. It remembers that slot
 * in the in-memory count field, which resets on each launch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class StartScreenNotificationController
{
    /// <summary>
    /// Array positions are the numbers used in the queue, so 0 is the sale popup entry and 5 the
    /// duplicate-coin entry; reordering this array changes what stored queues mean.
    /// </summary>
    public static StartScreenNotificationController.NotificationInfo[] Notifications = new NotificationInfo[6]
    {
        new()
        {
            NotificationPrefKey = "N_SP",
            ShowNotification = (count => SalePopupController.showSalePopup(false)),
            NotificationCount = () => SalePopupController.isHasSale() ? 1 : 0,
        },
        new()
        {
            NotificationPrefKey = "N_RA",
            ShowNotification = (count => RemoveAdsPopupController.ShowPopup()),
            NotificationCount = (() => RemoveAdsPref.IsAdRemoved() ? 0 : 1),
        },
        new()
        {
            NotificationPrefKey = "N_BC",
            ShowNotification = (count => BuyArmorNotificationController.ShowNotification()),
            NotificationCount = BuyArmorNotificationController.GetNotificationLength,
        },
        new()
        {
            NotificationPrefKey = "N_FP",
            ShowNotification = (count => FreeVideoBenefitController.ShowNotification()),
            NotificationCount = () => FreeVideoBenefitController.isAvailable() ? 1 : 0,
        },
        new()
        {
            NotificationPrefKey = "N_NC",
            ShowNotification = (count => CharacterFreeTrialController.ShowNotification()),
            NotificationCount = () => CharacterFreeTrialController.getNotificationCount(),
        },
        new()
        {
            NotificationPrefKey = "N_DC",
            ShowNotification = (count => DuplicateCoinNotificationController.ShowNotification()),
            NotificationCount = () => DuplicateCoinNotificationController.isNotificationAvailable() ? 1 : 0,
        }
    };
    private static bool initialized = false;
    private static string StartScreenNotificationKey = "SSN";
    /// <summary>
    /// Slot in the queued array shown last, not an index into Notifications; -1 means nothing has
    /// been shown yet this session.
    /// </summary>
    private static int count = -1;

    public static void InitNotification()
    {
        // The request is made at most once per session, whatever it returns.
        if (StartScreenNotificationController.initialized)
            return;
        StartScreenNotificationController.initialized = true;
        GlobalFunction.requestStartScreenNotificationQueue(
            queue => StartScreenNotificationController.SetNotificationQueue(queue));
    }

    public static int[] GetNotificationQueue()
    {
        StartScreenNotificationController.InitNotification();
        // Until a queue has been stored, the default order 0 through 5 is used, and that default
        // is returned if the request callback has not run yet.
        return JsonUtility
            .FromJson<StartScreenNotificationController.QueueArray>(PlayerPrefs.GetString(
                StartScreenNotificationController.StartScreenNotificationKey + "queue",
                "{\"value\":[0,1,2,3,4,5]}")).value;
    }

    public static void SetNotificationQueue(int[] queue)
    {
        PlayerPrefs.SetString(StartScreenNotificationController.StartScreenNotificationKey + "queue",
            JsonUtility.ToJson(new StartScreenNotificationController.QueueArray()
            {
                value = queue
            }));
        PlayerPrefs.Save();
    }

    public static void ShowNotification()
    {
        int[] notificationQueue = StartScreenNotificationController.GetNotificationQueue();
        // Each queue entry must be 0 to 5 or the indexing throws; a repeated entry is tried twice
        // and a missing one is never tried.
        StartScreenNotificationController.NotificationInfo[] queuedNotifications = notificationQueue
            .Select(index =>
                StartScreenNotificationController.Notifications[index]).ToArray();
        // Starting at 1 tries the slot shown last time only after every other one. On the first
        // call count is -1, so the search starts at slot 0.
        for (int index = 1; index <= queuedNotifications.Length; ++index)
        {
            // Example with 6 entries and count 4: index 1..6 visits slots 5, 0, 1, 2, 3, 4.
            int slot = (StartScreenNotificationController.count + index) % queuedNotifications.Length;
            int notificationCount = queuedNotifications[slot].NotificationCount();
            Debug.Log("Show notification" + StartScreenNotificationController.count + "_" +
                               notificationCount);
            if (notificationCount > 0)
            {
                // The chosen candidate gets a random index from 0 up to one below its count.
                queuedNotifications[slot].ShowNotification(UnityEngine.Random.Range(0, notificationCount));
                StartScreenNotificationController.count = slot;
                return;
            }
        }

        // Reached when no slot has anything to show.
        Debug.Log("Show nothing");
    }

    [Serializable]
    public class QueueArray
    {
        public int[] value;
    }

    public class NotificationInfo
    {
        public string NotificationPrefKey;
        public Action<int> ShowNotification;
        public Func<int> NotificationCount;

        public int getCount()
        {
            // Reads the int under this entry's key, 0 when the key has never been set.
            return PlayerPrefs.GetInt(this.NotificationPrefKey);
        }

        public void setCount(int Count)
        {
            PlayerPrefs.SetInt(this.NotificationPrefKey, Count);
            PlayerPrefs.Save();
        }
    }
}
