// Stands in for socketplugin's listener interfaces: what the game implements to receive the
// server's answers and pushes (called off the main thread, as the network would).
namespace socketplugin {
    public interface connectListener { void doneconnect(); }
    public interface loginListenner { void donelogin(); }
    public interface seachmatchListener { void doneseachmatch(string country, string name, int weaponid, int hatid, int winrate, int winstreak, double lagTime); }
    public interface rankingListener { void doneranking(); }
    public interface rewardedrankListener { void donerewardedrank(byte id); }
    public interface getscoreListener { void donegetscore(int score, byte idscore); }
    public interface usingitemsupportenemyListener { void doneusingitemsupportenemy(byte item, double heath); }
    public interface behitListener { void donebehit(double heath, byte iddamage); }
    public interface gameoverListener {
        void donewinlose(string deviceID, int player1, int player2);
        void donedraw(int player1, int player2);
    }
    public interface unavailabletableListener { void doneunavailable(); }
    public interface chatListener { void donechat(string str); }
}
