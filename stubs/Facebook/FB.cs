// Stand-in for the Facebook Unity SDK's FB entry point (Facebook.Unity.FB): Init marks the SDK
// initialized and calls back at once; ActivateApp is recorded and printed.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        /// <summary>How many times ActivateApp was called (stand-in record).</summary>
        public static int ActivateAppCount { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void ActivateApp()
        {
            ActivateAppCount++;
            Console.WriteLine("Facebook ActivateApp");
        }
    }
}
