/*
 * Polls the login connection once per second and, on the first failed check, raises
 * OnDisconnected, shows the reconnect popup and removes this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class OnlineConnectionCheckController : MonoBehaviour
{
    IEnumerator CheckConnectionCoroutine;

    public UnityEvent OnDisconnected = new UnityEvent();

    void Start()
    {
        CheckConnectionCoroutine = CheckConnection();
        StartCoroutine(CheckConnectionCoroutine);
    }

    IEnumerator CheckConnection()
    {
        while (true)
        {
            // A real-time wait keeps the poll running even while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(1);
            if (!OnlineCommunicateLoginController.IsConnecting())
            {
                Disconnected();
                break;
            }
        }
    }

    public void Disconnected()
    {
        OnDisconnected.Invoke();
        OnlineGameplayReconnectController.ShowPopup();
        // The coroutine is stopped and the component destroyed, so a disconnect is reported only
        // once from the poll.
        StopCoroutine(CheckConnectionCoroutine);
        Destroy(this);
    }
}
