// Stands in for the Facebook SDK for Unity (Facebook.Unity): Init answers initialized at once;
// app events are taken and dropped. A reset engine starts uninitialized.
using UnityEngine.StandIn;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        static FB()
        {
            Engine.Resetting += () => IsInitialized = false;
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
        }
    }
}
