// Stands in for GoogleMobileAds.Api.RewardBasedVideoAd: one shared ad that loads at once (and fails
// to load while Engine.Offline); shown, it reports opening, started, rewarded and closed on the next
// frame and must be loaded again.
// A reset engine gets a fresh one, without the handlers of the last run.
using System;
using GoogleMobileAds.Common;
using UnityEngine.StandIn;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        bool loaded;

        static RewardBasedVideoAd()
        {
            Engine.Resetting += () => Instance = new RewardBasedVideoAd();
        }

        RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = !Engine.Offline;
            if (loaded && OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            if (!loaded && OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            AdEvents.NextFrame(() =>
            {
                if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
                if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
                if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
                if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            });
        }
    }
}
