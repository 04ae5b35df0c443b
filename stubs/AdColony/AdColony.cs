// Stand-in for the AdColony SDK, an ad service: a requested interstitial is ready at once, and
// showing it reports it closed.
using System;
using UnityEngine;

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationPortrait, AdColonyOrientationLandscape, AdColonyOrientationAll }

    public class AppOptions
    {
        public string UserId;
        public AdOrientationType AdOrientation;
    }

    public class AdOptions { }

    public class InterstitialAd
    {
        public string ZoneId;
    }

    public static class Ads
    {
        public static event Action<InterstitialAd> OnRequestInterstitial, OnClosed, OnExpiring;
        internal static void Reset() => OnRequestInterstitial = OnClosed = OnExpiring = null;
        public static void Configure(string appId, AppOptions options, string[] zoneIds) { }
        public static void RequestInterstitialAd(string zoneId, AdOptions options) =>
            OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId });
        public static void ShowAd(InterstitialAd ad)
        {
            Debug.Log("AdColony interstitial shown");
            OnClosed?.Invoke(ad);
        }
    }
}
