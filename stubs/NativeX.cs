// Stand-in for the NativeX SDK (NativeX.UnityPlugin): a fetched placement shows as an [ad] line;
// the rewards its server credits come from the player's "earn nativex" command.
using System;
using System.Collections.Generic;

namespace NativeX.UnityPlugin
{
    public enum NativeXAdPlacement
    {
        STOREOPEN
    }

    public class NativeXAndroid
    {
        public NativeXAndroid(string appId)
        {
        }
    }

    public class NativeXReward
    {
        public double Amount;
    }

    public static class NativeXPlugin
    {
        static readonly HashSet<NativeXAdPlacement> fetched = new HashSet<NativeXAdPlacement>();
        static readonly List<NativeXReward> rewards = new List<NativeXReward>();

        /// <summary>What NativeX's server credits; the player's "earn nativex" command calls it.</summary>
        public static void Credit(double amount) { rewards.Add(new NativeXReward { Amount = amount }); }

        public static void Initialize(NativeXAndroid platform) { }
        public static void FetchAd(NativeXAdPlacement placement) { fetched.Add(placement); }

        public static bool ShowAd(NativeXAdPlacement placement)
        {
            if (!fetched.Contains(placement))
                return false;
            Console.WriteLine("[ad] NativeX offer wall (" + placement + ")");
            return true;
        }

        public static bool IsRewardAvailable() { return rewards.Count > 0; }

        public static NativeXReward[] GetRewards()
        {
            var result = rewards.ToArray();
            rewards.Clear();
            return result;
        }
    }
}
