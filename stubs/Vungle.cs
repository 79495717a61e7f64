// Stand-in for the Vungle SDK: after init an ad is playable on a later frame; playing one prints an
// [ad] line and finishes as a completed view on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AdOrientation
{
    AUTO_ROTATE
}

public class AdFinishedEventArgs
{
    public bool IsCompletedView;
}

public static class Vungle
{
    public static event Action<bool> adPlayableEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string androidAppId, string iosAppId, string windowsAppId)
    {
        Engine.Later(() => adPlayableEvent?.Invoke(true));
    }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        Console.WriteLine("[ad] Vungle video");
        Engine.Later(() => onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true }));
    }

    public static void onPause()
    {
    }

    public static void onResume()
    {
    }
}
