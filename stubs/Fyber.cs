// Stand-in for the Fyber SDK (FyberPlugin): requested ads are available on a later frame, starting
// one prints an [ad] line and reports it started and finished. The coins that Fyber's server
// credits come from the player's "earn fyber" command and are handed out by the next currency
// request.
using System;
using UnityEngine;

namespace FyberPlugin
{
    public enum AdFormat
    {
        OFFER_WALL,
        REWARDED_VIDEO
    }

    public enum AdStatus
    {
        NORMAL
    }

    public class Fyber
    {
        public static Fyber With(string appId) { return new Fyber(); }
        public Fyber WithSecurityToken(string securityToken) { return this; }
        /// <summary>
        /// Start does nothing here, and With ignores the app id. The real SDK starts its session
        /// with them.
        /// </summary>
        public void Start() { }
    }

    public class Ad
    {
        public AdFormat AdFormat { get; internal set; }

        public void Start()
        {
            Console.WriteLine("[ad] Fyber " + (AdFormat == AdFormat.OFFER_WALL ? "offer wall" : "rewarded video"));
            Engine.Later(() =>
            {
                FyberCallback.Started(this);
                // Every ad here ends as CLOSE_FINISHED with normal status. The real SDK can also
                // report an aborted close or an error.
                FyberCallback.Finished(new AdResult { AdFormat = AdFormat, Status = AdStatus.NORMAL, Message = "CLOSE_FINISHED" });
            });
        }
    }

    public class AdResult
    {
        public AdFormat AdFormat;
        public AdStatus Status;
        public string Message;
    }

    public class RequestError
    {
        public string Description;
    }

    public class VirtualCurrencyResponse
    {
        public double DeltaOfCoins;
        public string LatestTransactionId;
        public string CurrencyId;
        public string CurrencyName;
    }

    public class VirtualCurrencyErrorResponse
    {
        public string Type;
        public string Code;
        public string Message;
    }

    public static class FyberCallback
    {
        public static event Action<string> NativeError;
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<VirtualCurrencyResponse> VirtualCurrencySuccess;
        public static event Action<VirtualCurrencyErrorResponse> VirtualCurrencyError;
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;

        internal static void Available(Ad ad) { AdAvailable?.Invoke(ad); }
        internal static void Started(Ad ad) { AdStarted?.Invoke(ad); }
        internal static void Finished(AdResult result) { AdFinished?.Invoke(result); }
        internal static void Currency(VirtualCurrencyResponse response) { VirtualCurrencySuccess?.Invoke(response); }
    }

    public class OfferWallRequester
    {
        public static OfferWallRequester Create() { return new OfferWallRequester(); }

        public void Request()
        {
            Engine.Later(() => FyberCallback.Available(new Ad { AdFormat = AdFormat.OFFER_WALL }));
        }
    }

    public class RewardedVideoRequester
    {
        public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }
        public RewardedVideoRequester NotifyUserOnCompletion(bool notify) { return this; }

        public void Request()
        {
            // Requests never fail here, since AdNotAvailable and RequestFail are never raised. The
            // real SDK raises them when no ad is available.
            Engine.Later(() => FyberCallback.Available(new Ad { AdFormat = AdFormat.REWARDED_VIDEO }));
        }
    }

    public class VirtualCurrencyRequester
    {
        static double unclaimed;
        static int transactions;

        /// <summary>What Fyber's server credits; the player's "earn fyber" command calls it.</summary>
        public static void Credit(double coins) { unclaimed += coins; }

        public static VirtualCurrencyRequester Create() { return new VirtualCurrencyRequester(); }
        public VirtualCurrencyRequester NotifyUserOnReward(bool notify) { return this; }

        public void Request()
        {
            var response = new VirtualCurrencyResponse { DeltaOfCoins = unclaimed, LatestTransactionId = "T" + ++transactions, CurrencyId = "coins", CurrencyName = "Coins" };
            unclaimed = 0;
            Engine.Later(() => FyberCallback.Currency(response));
        }
    }
}
