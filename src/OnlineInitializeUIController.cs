/*
 * Gates the online menu until the client has a country ID and an IP/port connection, then makes
 * sure the login service is initialized before opening the login view. A 20-second realtime
 * watchdog runs alongside. If neither path finishes first, the view hides itself and shows the
 * lost-connection panel. Both lostConnection and toLogin stop every coroutine here, so whichever
 * finishes first cancels the other. A blank username, or a pending forced rename, routes through
 * the name popup before login is shown.
 */
using System.Collections;
using UnityEngine;

public class OnlineInitializeUIController : MonoBehaviour
{
    public OnlineSelectNameController selectNameView;
    public OnlineLoginUIController loginView;
    public OnlineSelectPlayModeSceneController controller;
    public Transform LostConnectionView;
    /// <summary>
    /// Set by the reconnect button before it reloads this scene; it is consumed and cleared on the
    /// next Start so it forces exactly one re-initialization.
    /// </summary>
    public static bool ForceInitialize = false;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(UniGOFunc.delayCoroutineRealtime(() =>
        {
            lostConnection();
        }, 20));
        StartCoroutine(waitForCountry(() =>
        {
            Debug.Log("OK");
            if (ForceInitialize)
            {
                Debug.Log("Force Inititalize");
                ForceInitialize = false;
                // Clearing the flag sends the flow down the InitializeConnect branch below even
                // when an earlier connection had completed.
                OnlineCommunicateLoginController.i.initialized = false;
            }
            if (OnlineCommunicateLoginController.i.initialized)
            {
                toLogin();
            }
            else
            {
                OnlineCommunicateLoginController.i.InitializeConnect();
                StartCoroutine(waitForInitialize(() =>
                {
                    toLogin();
                }));
            }
        }));
    }

    IEnumerator waitForCountry(System.Action action)
    {
        // Polls in realtime every 0.1 s, so it keeps checking even when time scale is zero.
        while (FOnUsername.countryID.Length == 0 || !FOnStatus.IPPortConnected)
        {
            yield return new WaitForSecondsRealtime(0.1f);
        }
        action();
    }
    IEnumerator waitForInitialize(System.Action onFinish)
    {
        // Unlike waitForCountry, this poll uses scaled time.
        while (!OnlineCommunicateLoginController.i.initialized)
        {
            yield return new WaitForSeconds(0.1f);
        }
        onFinish();
    }

    void lostConnection()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
        LostConnectionView.gameObject.SetActive(true);
    }

    void toLogin()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
        if (FOnUsername.getUsername().Trim().Length == 0 || OnlineSelectNameController.forceRename)
        {
            // The flag is read once when the popup opens; the callback uses this copy to decide
            // whether to send the new name to the server.
            bool ForceRename = OnlineSelectNameController.forceRename;
            selectNameView.startPopup((name) =>
            {
                FOnUsername.setUsername(name);
                if (ForceRename)
                {
                    OnlineCommunicateLoginController.i.updateUserName(name);
                }
                loginView.gameObject.SetActive(true);
            });
        }
        else
        {
            loginView.gameObject.SetActive(true);
        }
    }
}
