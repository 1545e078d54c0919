using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One object kept across scenes that runs, on Unity's main thread, the actions queued in
/// ExecuteOnMainThread, such as callbacks that arrive from other threads.
/// </summary>
public class ExecuteOnMainThreadController : MonoBehaviour
{
    private static ExecuteOnMainThreadController i;
    public static Queue<Action> ExecuteOnMainThread = new Queue<Action>();

    /// <summary>
    /// Creates the object on the first call; later calls do nothing while it exists.
    /// </summary>
    public static void Init()
    {
        if (i != null)
        {
            return;
        }
        i = new GameObject("ExecuteOnMainThreadController").AddComponent<ExecuteOnMainThreadController>();
        DontDestroyOnLoad(i.gameObject);
    }

    void Update()
    {
        while (ExecuteOnMainThread.Count > 0)
        {
            ExecuteOnMainThread.Dequeue().Invoke();
        }
    }
}
