// Stands in for AdMob's mediation adapters (GoogleMobileAds.Api.Mediation and its AppLovin,
// Vungle, UnityAds and AdColony parts): extras are kept on the request; consent and start-up calls
// have no network to reach and are taken and dropped.
using System.Collections.Generic;

namespace GoogleMobileAds.Api.Mediation
{
    public abstract class MediationExtras
    {
        internal readonly Dictionary<string, string> Extras = new Dictionary<string, string>();
    }
}

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
    /// <summary>
    /// Both calls do nothing here, while the AppLovin adapter passes consent on and starts its SDK.
    /// </summary>
    public static class AppLovin
    {
        public static void SetHasUserConsent(bool hasUserConsent)
        {
        }

        public static void Initialize()
        {
        }
    }
}

namespace GoogleMobileAds.Api.Mediation.Vungle
{
    public enum VungleConsent
    {
        ACCEPTED
    }

    public static class Vungle
    {
        public static void UpdateConsentStatus(VungleConsent consentStatus, string consentMessageVersion)
        {
        }
    }

    public class VungleInterstitialMediationExtras : MediationExtras
    {
        public void SetAllPlacements(string[] placements)
        {
            Extras["allPlacements"] = string.Join(",", placements);
        }
    }

    public class VungleRewardedVideoMediationExtras : MediationExtras
    {
        public void SetAllPlacements(string[] placements)
        {
            Extras["allPlacements"] = string.Join(",", placements);
        }
    }
}

namespace GoogleMobileAds.Api.Mediation.UnityAds
{
    public static class UnityAds
    {
        /// <summary>
        /// Consent is dropped here; the Unity Ads adapter passes it to its SDK as metadata.
        /// </summary>
        public static void SetGDPRConsentMetaData(bool consent)
        {
        }
    }
}

namespace GoogleMobileAds.Api.Mediation.AdColony
{
    public class AdColonyMediationExtras : MediationExtras
    {
        public void SetGDPRRequired(bool required)
        {
            Extras["gdprRequired"] = required.ToString();
        }

        public void SetGDPRConsentString(string consentString)
        {
            Extras["gdprConsentString"] = consentString;
        }
    }
}
