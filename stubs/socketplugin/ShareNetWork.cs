// Stands in for socketplugin's client side: ShareNetWork with the session (server address and the
// listeners for pushed messages), the call center and the data the server sends (rankings,
// players online per mode). The calls travel to the in-process StandInServer.
using System;
using System.Collections.Generic;

namespace socketplugin {
    /// <summary>
    /// The client state is static and shared: the Center's calls forward straight to StandInServer,
    /// which later fills liranking, historyranking and the two online counts and reaches the game
    /// only through the listeners stored in the session's Messenger.
    /// </summary>
    public static class ShareNetWork {
        public static Session session = new Session();
        public static Center center = new Center();
        public static List<Ranking> liranking;
        public static Ranking[] historyranking;
        public static int timesmodenumberonline;
        public static int survalmodenumberonline;
    }

    public class Ranking {
        public int i;
        public string name;
        public string countrycode;
        public long score;
    }

    public class Session {
        // The server's address, from the settings GAME_SERVER_HOST and GAME_SERVER_PORT.
        public string hostname = StandInServer.settingHost();
        public int port = StandInServer.settingPort();
        public Messenger itsMessenger = new Messenger();
    }

    public class Messenger {
        internal rankingListener rank;
        internal rewardedrankListener rewardedRank;
        internal getscoreListener score;
        internal usingitemsupportenemyListener usingItem;
        internal behitListener behit;
        internal gameoverListener gameover;
        internal chatListener chat;
        internal unavailabletableListener unavailable;

        public void setRankListener(rankingListener l) { rank = l; }
        public void setRewardedRankListener(rewardedrankListener l) { rewardedRank = l; }
        public void setScoreListener(getscoreListener l) { score = l; }
        public void setUsingitemEnemyListener(usingitemsupportenemyListener l) { usingItem = l; }
        public void setbehitListener(behitListener l) { behit = l; }
        public void setGameoverListener(gameoverListener l) { gameover = l; }
        public void setChatListener(chatListener l) { chat = l; }
        public void setUnvaliableListener(unavailabletableListener l) { unavailable = l; }
    }

    public class Center {
        public void callinitialize(connectListener l) { StandInServer.connect(ShareNetWork.session.hostname, ShareNetWork.session.port, l); }
        public void calllogin(loginListenner l, string device, string name, int weaponID, int hatID, int winRate, int winStreak, string countryCode) { StandInServer.login(l, device, name, weaponID, hatID, winRate, winStreak, countryCode); }
        public void calllogout(string device) { StandInServer.logout(device); }
        public void calljoinmatch(seachmatchListener l, string device, byte matchType, int winrate, int winstreak, long coins, int weaponid, int hatid) { StandInServer.joinMatch(l, device, matchType, winrate, winstreak, coins, weaponid, hatid); }
        public void callleavematch(string device, byte matchType) { StandInServer.leaveMatch(device, matchType); }
        public void changename(string newName, string device) { StandInServer.changeName(newName, device); }
        public void callputscore(string device, int score, byte idscore) { StandInServer.putScore(device, score, idscore); }
        public void callusingitem(string device, byte item, double health) { StandInServer.usingItem(device, item, health); }
        public void callbehit(string device, byte idDamage, double health) { StandInServer.beHit(device, idDamage, health); }
        public void callchat(string device, string text) { StandInServer.chat(device, text); }
    }
}
