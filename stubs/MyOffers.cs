// Stand-in for the MyOffers offer-wall SDK: showing the wall prints an [ad] line; the rewards its
// server credits come from the player's "earn myoffers" command and arrive on a later frame.
using System;
using System.Linq;
using UnityEngine;

public class OfferwallRewards
{
    public int[] rewards;

    public int getSumRewards() { return rewards.Sum(); }
}

public static class MyOffersSDK
{
    public static event Action<OfferwallRewards> OnRewards;

    /// <summary>What MyOffers' server credits; the player's "earn myoffers" command calls it.</summary>
    public static void Credit(int[] amounts)
    {
        Engine.Later(() => OnRewards?.Invoke(new OfferwallRewards { rewards = amounts }));
    }

    public static void setDebug(bool debug) { }
    public static void init(string apiKey, string userId) { }

    public static void showOfferWall()
    {
        Console.WriteLine("[ad] MyOffers offer wall");
    }
}
