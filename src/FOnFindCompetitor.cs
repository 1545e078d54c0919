/*
 * Starts matchmaking by registering a pairing listener on the login controller before the join
 * request is sent. The caller gets back delegates to cancel the search and to unregister the
 * listener.
 */
using System;

public static class FOnFindCompetitor {
    public class PairedInformation {
        public string countryCode;
        public string name;
        public int weaponID;
        public int hatID;
        public int winRate;
        public int winStreak;
        public float pairedRealTime;
        public double lagTime;
    }

    public class FindCompetitorInformation {
        public byte matchType;
        public long coins;
        public int winrate;
        public int winstreak;
        public int weaponid;
        public int hatid;
    }

    public static void findCompetitor(FindCompetitorInformation info, Action<PairedInformation> onPaired, Action onNotFoundCompetitor, ref Action cancelFind, ref Action release) {
        // Wrapping onPaired gives one delegate instance that release can later remove from the
        // list by reference.
        Action<PairedInformation> success = (PairedInformation pairedInfo) => onPaired(pairedInfo);

        // Cancelling leaves the search for the same matchType that was joined.
        cancelFind = () => OnlineCommunicateLoginController.i.leaveSearchMatch(info.matchType);
        release = () => OnlineCommunicateLoginController.i.onDoneSearchMatch.Remove(success);

        OnlineCommunicateLoginController.i.onDoneSearchMatch.Add(success);
        OnlineCommunicateLoginController.i.joinSearchMatch(info.matchType, info.coins, info.winrate, info.winstreak, info.weaponid, info.hatid);
    }

}
