/*
 * Reports game events to AppMetrica through one persistent instance. Each report method builds a
 * small dictionary of string pairs, mostly one enum name mapped to another, and sends it under a
 * fixed event name. Start stores the first launch time in EncryptedPlayerPrefs, and eggBreak reads
 * it back to tag each egg break with the day since install.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class Analytics : MonoBehaviour
{
    private static Analytics _instance;
    /// <summary>
    /// Key for the install timestamp, saved as the text of DateTime.ToBinary.
    /// </summary>
    private readonly string TAG_INSTALL_TIME = "install_time";



    public enum AnalyticsValue
    {
        Click,
        Impression,
        Day,
        Number,
        Type,
        Open,
        Complete,
        True,
        False,
        None
    }



    public static Analytics Instance
    {
        get
        {
            return _instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(_instance);
        }
        else
        {
            Destroy(this);
        }
    }
    /// <summary>
    /// The timestamp is written only when none is stored, so it keeps the first launch's time.
    /// </summary>
    void Start()
    {
        string timeStr = EncryptedPlayerPrefs.GetString(TAG_INSTALL_TIME,null);

        if (timeStr != null)
        {
            
        }
        else
        {
            EncryptedPlayerPrefs.SetString(TAG_INSTALL_TIME, DateTime.Now.ToBinary().ToString());
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void addGiftClick()
    {
        Dictionary<string, object> value = new Dictionary<string, object>();
        value.Add("Click", "Count");
        AppMetrica.Instance.ReportEvent("Gift", value);
    }
    /// <summary>
    /// The AnalyticsValue name becomes the key, with "Count" as the value.
    /// </summary>
    public void addRibbonEvent(AnalyticsValue type)
    {
        Dictionary<string, object> value = new Dictionary<string, object>();
        value.Add(Enum.GetName(typeof(AnalyticsValue), type), "Count");
        AppMetrica.Instance.ReportEvent("Ribbon", value);
    }
    public void addBoostClick()
    {
        Dictionary<string, object> value = new Dictionary<string, object>();
        value.Add("Click", "Count");
        AppMetrica.Instance.ReportEvent("Boost", value);
    }
    /// <summary>
    /// Example: 30 hours after install, Days is 1, so the event carries Day_2; the install day
    /// itself gives Day_1.
    /// </summary>
    public void eggBreak(int amount,string cardType)
    {
        string timeStr = EncryptedPlayerPrefs.GetString(TAG_INSTALL_TIME, null);

        if (timeStr != null)
        {
            DateTime firstStart = DateTime.FromBinary(Convert.ToInt64(timeStr));
            TimeSpan timeResult = DateTime.Now.Subtract(firstStart);
            Dictionary<string, object> value = new Dictionary<string, object>();
            value.Add("Number", "Number_" + amount);
            value.Add("Day", "Day_" + (timeResult.Days + 1));
            value.Add("Type", "Reward_" + cardType);
            AppMetrica.Instance.ReportEvent("BreakEgg", value);
        }
        else
        {
            Debug.LogError("Invalid install time data (Analytics)");
        }
    }
    /// <summary>
    /// Example: Boost with Vungle reports {"Boost": "Vungle"} under "Video".
    /// </summary>
    public void addVideoEvent(AdsController.CallPoint source,AdsController.AdProviders provider)
    {
        Dictionary<string, object> value = new Dictionary<string, object>();
        value.Add(Enum.GetName(typeof(AdsController.CallPoint),source), Enum.GetName(typeof(AdsController.AdProviders),provider));
        AppMetrica.Instance.ReportEvent("Video", value);
    }
   
    public void addInterstitialEvent(AdsController.CallPoint source,AnalyticsValue value)
    {
        Dictionary<string, object> ads = new Dictionary<string, object>();
        ads.Add(Enum.GetName(typeof(AdsController.CallPoint), source), Enum.GetName(typeof(AnalyticsValue), value));
        AppMetrica.Instance.ReportEvent("Interstitial", ads);
    }
    
    public void doublingUsed(AnalyticsValue value)
    {
        Dictionary<string, object> doub = new Dictionary<string, object>();
        doub.Add("Active", Enum.GetName(typeof(AnalyticsValue), value));
        AppMetrica.Instance.ReportEvent("Doubling", doub);
    }

    public void offerwallEvent(AdsController.CallPoint point,AnalyticsValue value)
    {
        Dictionary<string, object> offer = new Dictionary<string, object>();
        offer.Add(Enum.GetName(typeof(AdsController.CallPoint), point), Enum.GetName(typeof(AnalyticsValue), value));
        AppMetrica.Instance.ReportEvent("OfferWall", offer);
    }
}
