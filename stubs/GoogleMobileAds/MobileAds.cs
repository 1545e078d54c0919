// Stands in for GoogleMobileAds.Api (AdMob's Unity API): MobileAds, AdRequest, AdSize, AdPosition
// and the event arguments. No network: every ad request is answered at once by the ad formats.
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api.Mediation;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            // Nothing to set up: ads here load without a connection.
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
            // There is no iOS ad view to pause the app behind.
        }
    }

    public class AdRequest
    {
        readonly List<MediationExtras> mediationExtras;

        AdRequest(List<MediationExtras> mediationExtras)
        {
            this.mediationExtras = mediationExtras;
        }

        public class Builder
        {
            readonly List<MediationExtras> mediationExtras = new List<MediationExtras>();

            public Builder AddMediationExtras(MediationExtras extras)
            {
                mediationExtras.Add(extras);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(new List<MediationExtras>(mediationExtras));
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Top
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }
}
