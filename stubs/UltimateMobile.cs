// Stand-in for the Ultimate Mobile plugin's ads and sharing (UM_AdManager, GADBannerSize,
// UM_ShareUtility): banners and interstitials print [banner] and [ad] lines, a loaded interstitial
// is ready on a later frame and closes on the frame after it shows; sharing prints a [share] line.
using System;
using UnityEngine;

public enum GADBannerSize
{
    BANNER
}

public static class UM_AdManager
{
    static int banners;

    public static event Action OnInterstitialLoaded;
    public static event Action OnInterstitialLoadFail;
    public static event Action OnInterstitialClosed;

    public static bool IsInited { get; private set; }

    public static void Init() { IsInited = true; }

    public static void LoadInterstitialAd()
    {
        Engine.Later(() => OnInterstitialLoaded?.Invoke());
    }

    public static void ShowInterstitialAd()
    {
        Console.WriteLine("[ad] interstitial");
        Engine.Later(() => OnInterstitialClosed?.Invoke());
    }

    public static int CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        Console.WriteLine("[banner] #" + ++banners + " created at " + anchor + " (" + size + ")");
        return banners;
    }

    public static void ShowBanner(int id)
    {
        Console.WriteLine("[banner] #" + id + " shown");
    }
}

public static class UM_ShareUtility
{
    public static void ShareMedia(string caption, string message)
    {
        Console.WriteLine("[share] " + message.Replace("\n", " "));
    }
}
