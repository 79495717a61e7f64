// Stand-in for the AdColony SDK: configuring and requesting answer on a later frame, a requested
// ad is ready at once, and showing one prints an [ad] line, then grants its reward and closes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdColony
{
    public enum AdOrientationType
    {
        AdColonyOrientationAll
    }

    public class AppOptions
    {
        public AdOrientationType AdOrientation;
    }

    public class AdOptions
    {
    }

    public class Zone
    {
    }

    public class InterstitialAd
    {
        public bool Expired { get { return false; } }
    }

    public static class Ads
    {
        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action OnRequestInterstitialFailed;
        public static event Action<InterstitialAd> OnOpened;
        public static event Action<InterstitialAd> OnClosed;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<InterstitialAd, string, int> OnIAPOpportunity;
        public static event Action<string, string> OnCustomMessageReceived;
        public static event Action<string, bool, string, int> OnRewardGranted;

        public static void Configure(string appId, AppOptions appOptions, string[] zoneIds)
        {
            var zones = new List<Zone>();
            foreach (var id in zoneIds)
                zones.Add(new Zone());
            Engine.Later(() => OnConfigurationCompleted?.Invoke(zones));
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            Engine.Later(() => OnRequestInterstitial?.Invoke(new InterstitialAd()));
        }

        public static void ShowAd(InterstitialAd ad)
        {
            Console.WriteLine("[ad] AdColony video");
            Engine.Later(() =>
            {
                OnOpened?.Invoke(ad);
                // The reward here is always one unit named clicks with an empty zone id. The real
                // SDK reports the shown zone's id and its configured reward.
                OnRewardGranted?.Invoke(string.Empty, true, "clicks", 1);
                OnClosed?.Invoke(ad);
            });
        }
    }
}
