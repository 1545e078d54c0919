// Stands in for the ironSource mediation SDK's Unity API (IronSource.Agent, IronSourceConfig,
// IronSourceEvents, IronSourceAdUnits, IronSourcePlacement, IronSourceError). No network: the ad
// units named at init are ready at once (no rewarded video while Engine.Offline); a shown rewarded
// video reports opened, started, ended, rewarded and closed, an interstitial opened and closed, at
// the start of the next engine frame.
// A reset engine gets a fresh agent and drops what was pending.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public class IronSource
{
    public static IronSource Agent { get; private set; } = new IronSource();

    static readonly List<Action> pending = new List<Action>();
    readonly List<string> adUnits = new List<string>();
    bool interstitialReady;

    static IronSource()
    {
        Engine.BeforeFrame += () =>
        {
            var due = pending.ToArray();
            pending.Clear();
            foreach (var report in due)
            {
                report();
            }
        };
        Engine.Resetting += () =>
        {
            pending.Clear();
            Agent = new IronSource();
        };
    }

    IronSource()
    {
    }

    public static string unityVersion()
    {
        return typeof(IronSource).Assembly.GetName().Version.ToString();
    }

    public void onApplicationPause(bool isPaused)
    {
        // No ad is playing in the background to pause.
    }

    public void setConsent(bool consent)
    {
        // Taken and dropped: nothing is sent anywhere.
    }

    /// <summary>
    /// Returns the device's unique identifier from SystemInfo, where the SDK gives the advertising
    /// id.
    /// </summary>
    public string getAdvertiserId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public void validateIntegration()
    {
        Debug.Log("IronSource: stand-in SDK, no network adapters; ad units: " + (adUnits.Count > 0 ? string.Join(", ", adUnits) : "none yet"));
    }

    /// <summary>
    /// The availability event is raised inside init, before it returns, so handlers added after
    /// init miss it; the SDK reports availability later, after reaching the network.
    /// </summary>
    public void init(string appKey, params string[] adUnits)
    {
        this.adUnits.AddRange(adUnits);
        if (isRewardedVideoAvailable())
        {
            IronSourceEvents.rewardedVideoAvailabilityChanged(true);
        }
    }

    /// <summary>
    /// Readiness is set at once and no ready or failure event is raised, where the SDK loads over
    /// the network and reports through events.
    /// </summary>
    public void loadInterstitial()
    {
        interstitialReady = adUnits.Contains(IronSourceAdUnits.INTERSTITIAL);
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void showInterstitial()
    {
        if (!interstitialReady)
        {
            return;
        }
        interstitialReady = false;
        pending.Add(IronSourceEvents.interstitialShown);
    }

    public bool isRewardedVideoAvailable()
    {
        // Availability depends only on the ad units named at init and on Engine.Offline, not on
        // any loaded inventory.
        return adUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO) && !Engine.Offline;
    }

    public void showRewardedVideo()
    {
        if (isRewardedVideoAvailable())
        {
            pending.Add(() => IronSourceEvents.rewardedVideoShown(new IronSourcePlacement("DefaultRewardedVideo")));
        }
        else
        {
            pending.Add(() => IronSourceEvents.rewardedVideoShowFailed(new IronSourceError(509, "No ads to show")));
        }
    }
}

public class IronSourceConfig
{
    public static IronSourceConfig Instance { get; } = new IronSourceConfig();

    public void setClientSideCallbacks(bool status)
    {
        // Rewards are always reported to the client here: there is no server to call back.
    }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
}

public static class IronSourceEvents
{
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;

    internal static void rewardedVideoAvailabilityChanged(bool available)
    {
        if (onRewardedVideoAvailabilityChangedEvent != null) onRewardedVideoAvailabilityChangedEvent(available);
    }

    internal static void rewardedVideoShown(IronSourcePlacement placement)
    {
        if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent();
        if (onRewardedVideoAdStartedEvent != null) onRewardedVideoAdStartedEvent();
        if (onRewardedVideoAdEndedEvent != null) onRewardedVideoAdEndedEvent();
        if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement);
        if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent();
    }

    internal static void rewardedVideoShowFailed(IronSourceError error)
    {
        if (onRewardedVideoAdShowFailedEvent != null) onRewardedVideoAdShowFailedEvent(error);
    }

    internal static void interstitialShown()
    {
        if (onInterstitialAdOpenedEvent != null) onInterstitialAdOpenedEvent();
        if (onInterstitialAdClosedEvent != null) onInterstitialAdClosedEvent();
    }
}

public class IronSourcePlacement
{
    readonly string placementName;

    public IronSourcePlacement(string placementName)
    {
        this.placementName = placementName;
    }

    public override string ToString()
    {
        return placementName;
    }
}

public class IronSourceError
{
    readonly int code;
    readonly string description;

    public IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public override string ToString()
    {
        return code + " : " + description;
    }
}
