// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in and analytics service that is not
// rebuilt: Init marks it initialized and calls back a frame later; ActivateApp logs the event it
// would send.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            ServiceCallbacks.Later(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook: app activated");
        }
    }
}
