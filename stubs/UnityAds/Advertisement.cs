// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: supported, ready once
// initialized, and every ad shown runs to the end (ShowResult.Finished).
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        internal static void Reset() => initialized = false;
        public static bool isSupported => true;
        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady() => initialized;
        public static bool IsReady(string placementId) => initialized;
        public static void Show() => Show(null, null);
        public static void Show(string placementId, ShowOptions options)
        {
            if (!initialized) return;
            Debug.Log("Unity Ads shown: " + (placementId ?? "video"));
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
