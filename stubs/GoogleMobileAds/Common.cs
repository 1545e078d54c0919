// Part of the GoogleMobileAds stand-in (namespace GoogleMobileAds.Common, which the game imports):
// what a shown ad reports comes at the start of the next engine frame, after the call that showed
// it returned, as from an ad that opens over the game. A reset engine drops what was pending.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace GoogleMobileAds.Common
{
    internal static class AdEvents
    {
        static readonly List<Action> pending = new List<Action>();

        static AdEvents()
        {
            Engine.BeforeFrame += report;
            Engine.Resetting += pending.Clear;
        }

        internal static void NextFrame(Action report)
        {
            pending.Add(report);
        }

        static void report()
        {
            var due = pending.ToArray();
            pending.Clear();
            foreach (var action in due)
            {
                action();
            }
        }
    }
}
