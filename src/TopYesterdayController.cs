/*
 * Polls every two seconds, starting after two, until at least five of yesterday's rankings are
 * available. It then fills each item from the ranking at the same index and destroys this
 * component; the initialized flag makes any later call a no-op.
 */
using UnityEngine;


public class TopYesterdayController : MonoBehaviour {
    public TopYesterdayItemController[] items;
    bool initialized = false;

    // Use this for initialization
    void Start() {
        InvokeRepeating("InitValue",2f,2f);
    }

    void InitValue() {
        if (initialized)
            return;

        if (socketplugin.ShareNetWork.historyranking != null && socketplugin.ShareNetWork.historyranking.Length >= 5) {
            for (int i = 0; i < items.Length; i++) {
                items[i].setValue(socketplugin.ShareNetWork.historyranking[i]);
            }
            initialized = true;
            Destroy(this);
        }
    }
}
