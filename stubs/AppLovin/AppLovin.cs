// Stand-in for the AppLovin SDK, an ad service: a preloaded interstitial is ready and used up
// when shown.
using UnityEngine;

public static class AppLovin
{
    static bool preloaded;
    internal static void Reset() => preloaded = false;
    public static void InitializeSdk() { }
    public static void PreloadInterstitial() => preloaded = true;
    public static bool HasPreloadedInterstitial() => preloaded;
    public static void ShowInterstitial()
    {
        if (!preloaded) return;
        preloaded = false;
        Debug.Log("AppLovin interstitial shown");
    }
}
