/*
 * Drives the game through the Game harness to check the rules behind its jobs: emulator detection,
 * card masking in settings, prize timing, rate-us prompts, offer-wall and video credits, tester
 * switches and the click floor. Every test begins with Game.Start, often passing a setup action
 * that writes environment variables or stored preferences. It then issues text commands through
 * Game.Run and checks the returned log for "[toast]", "[event]" and "[ad]" lines. State is read
 * back through Game.Shown, Game.Text, Game.ClicksLeft and the preference stores, and some tests
 * set AdsController flags or call Account.Instance directly.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void EmulatorBrandCountsOnlyWithAGenericDevice()
    {
        // With only the brand set to generic the egg still shows, so the brand alone does not
        // raise the alert.
        Game.Start(() => Environment.SetEnvironmentVariable("ANDROID_BUILD_BRAND", "generic"));
        Assert.True(Game.Shown("Egg"));

        // Brand and device together are what bring up EmulatorAlert.
        Game.Start(() =>
        {
            Environment.SetEnvironmentVariable("ANDROID_BUILD_BRAND", "generic");
            Environment.SetEnvironmentVariable("ANDROID_BUILD_DEVICE", "generic_x86");
        });
        Assert.True(Game.Shown("EmulatorAlert"));
    }

    [Fact]
    public void SettingsMasksTheStoredCardAndSavesOnlyWhatChanged()
    {
        // The stored value has sixteen digits; the field shows the first and last four with the
        // middle eight masked, and saving it unchanged raises no toast.
        Game.Start(() => EncryptedPlayerPrefs.SetString(Settings.EMAIL_TAG, "1234567812345678"));
        Game.Run("tap SocialController openSettings");
        Assert.Equal("1234 **** **** 5678", Game.Text("CardInput"));
        Assert.DoesNotContain("[toast]", Game.Run("tap Settings save"));

        // Started without Game.DevelopmentBuild, the tester string is treated as a card number: it
        // is rejected with a toast, the test panel stays hidden and the stored value is kept.
        string tester = Game.Run("type CardInput superMegaTester@email", "tap Settings save");
        Assert.Contains("[toast] Incorrect card number!", tester);
        Assert.False(Game.Shown("TestPanel"));
        Assert.Equal("1234567812345678", EncryptedPlayerPrefs.GetString(Settings.EMAIL_TAG, null));
    }

    [Fact]
    public void PrizeIsDueFourHoursAfterTheFirstRunAndStepsInPeriodsThatKeepThePhase()
    {
        // A first run grants no prize and stores the due time as DateTime binary text about four
        // hours ahead.
        string first = Game.Start();
        Assert.DoesNotContain("gotPrize", first);
        var due = DateTime.FromBinary(long.Parse(EncryptedPlayerPrefs.GetString("prz_time", null)));
        Assert.InRange(due - DateTime.Now, TimeSpan.FromHours(3.99), TimeSpan.FromHours(4));

        // A due time 9.5 hours past yields a single gotPrize, and the next due time becomes missed
        // plus 12 hours, 2.5 hours from now, so it steps from the old due time rather than from
        // the clock.
        var missed = DateTime.Now.AddHours(-9.5);
        string later = Game.Start(() => EncryptedPlayerPrefs.SetString("prz_time", Game.Time(missed)));
        Assert.Single(Regex.Matches(later, "gotPrize"));
        Assert.Equal(missed.AddHours(12), DateTime.FromBinary(long.Parse(EncryptedPlayerPrefs.GetString("prz_time", null))));
    }

    [Fact]
    public void RateUsAlertComesAtEachThresholdOnlineAndNeverOnceCrashedOrHidden()
    {
        // The offline deduction of 10000 clicks (9999 + 1) shows no alert, and
        // hide_rateus_iterator still reads 1.
        Game.Start();
        Account.Instance.deductClick(9999);
        Game.Run("offline");
        Account.Instance.deductClick(1);
        Assert.False(Game.Shown("RateUsAlert"));
        Assert.Equal(1, PlayerPrefs.GetInt("hide_rateus_iterator", 1));

        // Below the first 10000 clicks the step is 100000; the offline pass advanced no step.
        Game.Run("online");
        // Online, 89999 more clicks make 99999 in all with no alert; the next click reaches
        // 100000, shows the alert and moves the iterator to 2.
        Account.Instance.deductClick(989000 - 899001);
        Assert.False(Game.Shown("RateUsAlert"));
        Account.Instance.deductClick(1);
        Assert.True(Game.Shown("RateUsAlert"));
        Assert.Equal(2, PlayerPrefs.GetInt("hide_rateus_iterator", 1));
        Game.Run("tap AlertsController rateUsLater");

        // After rateUsLater, 99999 more stay silent and the next click, at 200000 in all, shows
        // the alert again.
        Account.Instance.deductClick(899000 - 799001);
        Assert.False(Game.Shown("RateUsAlert"));
        Account.Instance.deductClick(1);
        Assert.True(Game.Shown("RateUsAlert"));

        // With the crashed-egg flag stored, the button is hidden and 10000 clicks bring no alert.
        Game.Start(() => EncryptedPlayerPrefs.SetInt(RootController.TAG_CRASHED_EGG, 1));
        Assert.False(Game.Shown("RateUsButton"));
        Account.Instance.deductClick(10000);
        Assert.False(Game.Shown("RateUsAlert"));

        Game.Start(() => EncryptedPlayerPrefs.SetInt("hide_rateus", 1));
        Assert.False(Game.Shown("RateUsButton"));
    }

    [Fact]
    public void RateUsButtonStaysAfterAQuickReturn()
    {
        Game.Start();
        // Pausing and resuming right after rateUs leaves the button in place.
        Game.Run("tap SocialController rateUs", "pause", "resume");
        Assert.True(Game.Shown("RateUsButton"));
    }

    [Fact]
    public void FyberCoinsAbove500AreOffersExactly500AVideoAndBelowNothing()
    {
        Game.Start();
        int before = Game.ClicksLeft();
        // Both earned amounts, 700 and 500, are taken from the clicks left after pause, resume and
        // wait 0, 1200 in all.
        string offer = Game.Run("earn fyber 700 500", "pause", "resume", "wait 0");
        Assert.Contains("[event] OfferWall Cool=Complete", offer);
        Assert.Equal(before - 1200, Game.ClicksLeft());

        // After a 50-click Amazing video, an earn of exactly 500 removes 50, the video's amount
        // rather than 500.
        Game.Run("tap AdsController PlayVideoAd Amazing 50", "earn fyber 500", "pause", "resume", "wait 0");
        Assert.Equal(before - 1250, Game.ClicksLeft());

        Game.Run("earn fyber 499", "pause", "resume", "wait 0");
        Assert.Equal(before - 1250, Game.ClicksLeft());
    }

    [Fact]
    public void NativeXRewardsAreSummedThenTruncatedOnce()
    {
        Game.Start();
        int before = Game.ClicksLeft();
        // 2.5 + 3.7 = 6.2 is truncated to 6, whereas truncating each first would give 2 + 3 = 5;
        // each reward still logs its own Best event.
        string credited = Game.Run("earn nativex 2.5 3.7", "pause", "resume");
        Assert.Equal(before - 6, Game.ClicksLeft());
        Assert.Equal(2, Regex.Matches(credited, @"\[event\] OfferWall Best=Complete").Count);
    }

    [Fact]
    public void VideoProvidersAreTriedInOrderAndSkippedWhenSwitchedOff()
    {
        Game.Start(Game.DevelopmentBuild);
        var ads = AdsController.Instance;
        // Setting a provider's flag sends the next request to the following provider: AdColony,
        // then Vungle, then Fyber.
        Assert.Contains("[ad] AdColony video", Game.Run("tap AdsController PlayVideoAd Doubling 10"));
        ads.AdColonyFlag = true;
        Assert.Contains("[ad] Vungle video", Game.Run("tap AdsController PlayVideoAd Doubling 10"));
        ads.VungleFlag = true;
        Assert.Contains("[ad] Fyber rewarded video", Game.Run("tap AdsController PlayVideoAd Doubling 10"));
        Assert.Contains("[event] Video Boost=None", Game.Run("tap AdsController PlayVideoAd Boost 10"));
    }

    [Fact]
    public void VideoIsAvailableWhenAnyOneProviderIsReady()
    {
        Game.Start(Game.DevelopmentBuild);
        var ads = AdsController.Instance;
        // With AdColony and Fyber flagged, Vungle alone keeps video available; flagging all three
        // removes it, and clearing AdColony restores it.
        ads.AdColonyFlag = true;
        ads.FyberFlag = true;
        Assert.True(ads.isVideoAvailable());
        ads.VungleFlag = true;
        Assert.False(ads.isVideoAvailable());
        ads.AdColonyFlag = false;
        Assert.True(ads.isVideoAvailable());
    }

    [Fact]
    public void TesterSwitchesWorkOnlyInADevelopmentBuildAndZeroClicksIsIgnored()
    {
        Game.Start(Game.DevelopmentBuild);
        // In a development build, after saving the tester string, each Fyber tap flips the state:
        // Offline, then Online.
        Game.Run("tap SocialController openSettings", "type CardInput superMegaTester@email", "tap Settings save");
        Assert.Contains("[toast] Fyber Offline", Game.Run("tap TestPanel SwitchProviders Fyber"));
        Assert.Contains("[toast] Fyber Online", Game.Run("tap TestPanel SwitchProviders Fyber"));

        // Once the development variable is cleared, the tap still toasts Fyber Online but
        // FyberFlag stays false, so the switch no longer changes it.
        Environment.SetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD", null);
        Assert.Contains("[toast] Fyber Online", Game.Run("tap TestPanel SwitchProviders Fyber"));
        Assert.False(AdsController.Instance.FyberFlag);

        // Setting clicks to 0 leaves DeductClickCount at 1.
        Game.Run("type Clicks 0", "tap TestPanel SetClicks");
        Assert.Equal(1, GameObject.Find("Egg").GetComponent<EggController>().DeductClickCount);
    }

    [Fact]
    public void ClicksLeftNeverGoBelowZero()
    {
        Game.Start();
        // Deducting twice maxValue returns 0 and leaves 0 clicks, so the count stops at zero
        // instead of going negative.
        Assert.Equal(0, Account.Instance.deductClick(Account.maxValue * 2));
        Assert.Equal(0, Game.ClicksLeft());
    }
}
