/*
 * Each test launches the game with Game.Start, drives it with the player's text commands (tap,
 * type, wait, pause, resume, offline, earn, key) and checks the printed ad, sound, toast,
 * notification, layout and event lines, the saved prefs and which objects are active. The tests
 * share static engine and prefs state, so the assembly turns off parallel runs and each test
 * begins with its own Start.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job the game offers, run through the player's scenes and commands.</summary>
public class JobTests
{
    [Fact]
    public void SplashLoadsMainOnAPhoneAndStopsAtTheEmulatorAlert()
    {
        Game.Start();
        Assert.True(Game.Shown("Egg"));
        Assert.False(Game.Shown("EmulatorAlert"));

        // The setup runs after the prefs are cleared and before the splash loads, so the emulator
        // model is already set when the launch checks the device; the next Start clears it again.
        Game.Start(() => Environment.SetEnvironmentVariable("ANDROID_BUILD_MODEL", "Android SDK built for x86"));
        // The extra 0.2 s on top of Start's 0.1 s gives the splash time to reach the emulator
        // alert.
        Game.Run("wait 0.2");
        Assert.True(Game.Shown("EmulatorAlert"));
        Assert.False(Game.Shown("Egg"));
    }

    [Fact]
    public void FirstLaunchShowsTheTutorialAndLaterLaunchesTheBanner()
    {
        string first = Game.Start();
        Assert.Equal("RootController", GameObject.Find("Tutorial(Clone)").transform.parent.name);
        Assert.Equal("RootController", GameObject.Find("FirstScreen(Clone)").transform.parent.name);
        Assert.DoesNotContain("[banner]", first);

        // Keeping the prefs from the first launch makes this a repeat launch, so no tutorial
        // appears.
        string later = Game.Start(fresh: false);
        Assert.False(Game.Shown("Tutorial(Clone)"));
        // The real check is First, which throws and fails the test when no [banner] line
        // containing "shown" was printed.
        Assert.Contains("shown", later.Split('\n').First(l => l.StartsWith("[banner]") && l.Contains("shown")));
    }

    [Fact]
    public void DailyReminderIsReplacedByOneForTomorrowAtOnePm()
    {
        string output = Game.Start();
        var tomorrow = DateTime.Now.AddDays(1);
        // The stub prints the firing time as the current time plus the delay, so group 1 captures
        // the date; with the time at 09:30, a delay of 27.5 h prints tomorrow's date with 13:00.
        var schedule = Regex.Match(output, @"\[notification\] schedule #2 .* at (\S+) 13:\d\d, every 48 h");
        Assert.True(schedule.Success, output);
        Assert.Equal(tomorrow.ToString("yyyy-MM-dd"), schedule.Groups[1].Value);
        // The old reminder #2 must be cancelled before the new one is scheduled.
        Assert.True(output.IndexOf("[notification] cancel #2") < schedule.Index);
    }

    [Fact]
    public void TutorialPagesInTurnThenClosesAndShowsTheBanner()
    {
        Game.Start();
        // Each "next" tap moves one page on; the third tap closes the tutorial.
        Game.Run("tap Tutorial(Clone) next");
        Assert.True(Game.Shown("TutorialPage2"));
        Assert.False(Game.Shown("TutorialPage1"));
        Game.Run("tap Tutorial(Clone) next");
        Assert.True(Game.Shown("TutorialPage3"));
        string closing = Game.Run("tap Tutorial(Clone) next");
        Assert.False(Game.Shown("Tutorial(Clone)"));
        Assert.Contains("[banner]", closing);
    }

    [Fact]
    public void SoundSettingSilencesEverySound()
    {
        Game.Start();
        Game.Run("tap SocialController openSettings", "tap Settings sound");
        // The sound setting is stored as 0 once it is turned off; 1 is only the default read when
        // the key is missing.
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt(AudioManager.SOUNDS_TAG, 1));
        Assert.Equal("soundOff", GameObject.Find("SoundButton").GetComponent<Image>().overrideSprite.name);
        Assert.DoesNotContain("[sound]", Game.Run("tap Egg click"));
        // Every public AudioManager method whose name starts with "play" is tried, so a new play
        // method is covered without changing the test.
        foreach (var play in typeof(AudioManager).GetMethods().Where(m => m.Name.StartsWith("play")))
            Assert.DoesNotContain("[sound]", Game.Run("tap AudioManager " + play.Name));

        Game.Run("tap Settings sound");
        Assert.Equal("soundOn", GameObject.Find("SoundButton").GetComponent<Image>().overrideSprite.name);
        Assert.Contains("[sound]", Game.Run("tap Egg click"));
    }

    [Fact]
    public void CardSettingSavesAValidEmailMaskedAndRefusesBadInput()
    {
        Game.Start();
        Game.Run("tap SocialController openSettings");
        // A bare number is refused, while an email address is accepted and stored under EMAIL_TAG.
        Assert.Contains("[toast] Incorrect card number!", Game.Run("type CardInput 1234", "tap Settings save"));
        Assert.Contains("[toast] Your card number saved", Game.Run("type CardInput anna.b@mail.com", "tap Settings save"));
        Assert.Equal("anna.b@mail.com", EncryptedPlayerPrefs.GetString(Settings.EMAIL_TAG, null));
        Assert.Equal("anna **** ****.com", Game.Text("CardInput"));
        // Text typed but not saved is dropped on close, so reopening shows the saved masked value
        // again.
        Game.Run("type CardInput half typed", "tap Settings close", "tap SocialController openSettings");
        Assert.Equal("anna **** ****.com", Game.Text("CardInput"));

        // With the development-build variable set, saving the tester address opens TestPanel.
        Game.DevelopmentBuild();
        Game.Run("type CardInput superMegaTester@email", "tap Settings save");
        Assert.True(Game.Shown("TestPanel"));
    }

    [Fact]
    public void EggSoundsPlayOnTheFirstSourceAndEventSoundsOnTheSecond()
    {
        Game.Start();
        // The number after AudioSource is the 1-based position of the playing source among the
        // AudioManager object's sources, so egg sounds use the first and event sounds the second.
        Assert.Contains("[sound] AudioSource 1: eggClickNormal", Game.Run("tap AudioManager playClickNormal"));
        Assert.Contains("[sound] AudioSource 1: eggCrashFinal", Game.Run("tap AudioManager playCrashFinal"));
        Assert.Contains("[sound] AudioSource 2: startBoost", Game.Run("tap AudioManager playStartBoost"));
        Assert.Contains("[sound] AudioSource 2: gotPrize", Game.Run("tap AudioManager playGotPrize"));
    }

    [Fact]
    public void PrizeFiresWhenDueAndPauseSchedulesItsReminder()
    {
        // With the prize one hour overdue, the launch plays gotPrize once and moves the next due
        // time to the old one plus 4 h, not to now plus 4 h: due at 10:00 and launched at 11:00
        // gives 14:00.
        var due = DateTime.Now.AddHours(-1);
        string start = Game.Start(() => EncryptedPlayerPrefs.SetString("prz_time", Game.Time(due)));
        Assert.Single(Regex.Matches(start, "gotPrize"));
        Assert.Equal(due.AddHours(4), DateTime.FromBinary(long.Parse(EncryptedPlayerPrefs.GetString("prz_time", null))));

        // Pausing schedules reminder #1; resuming cancels it, and a prize due 1 s later is not
        // given at once but is given within the next 5.2 s.
        Assert.Contains("[notification] schedule #1", Game.Run("pause"));
        EncryptedPlayerPrefs.SetString("prz_time", Game.Time(DateTime.Now.AddSeconds(1)));
        string resumed = Game.Run("resume");
        Assert.Contains("[notification] cancel #1", resumed);
        Assert.DoesNotContain("gotPrize", resumed);
        Assert.Contains("gotPrize", Game.Run("wait 5.2"));
    }

    [Fact]
    public void RateUsButtonOpensTheStoreAndHidesAfterALongVisit()
    {
        Game.Start();
        string rate = Game.Run("tap SocialController rateUs");
        Assert.Contains("[toast] Like our app? Rate your experience!", rate);
        Assert.Contains("[url] market://details?id=com.Company.ProductName", rate);
        // The 10.2 s between pause and resume stands for a long stay in the store, after which the
        // button hides and hide_rateus is saved as 1.
        Game.Run("pause", "wait 10.2", "resume");
        Assert.False(Game.Shown("RateUsButton"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("hide_rateus", 0));

        // The offline command makes Application.internetReachability report no network.
        Game.Run("offline", "tap SocialController rateUs");
        Assert.True(Game.Shown("NoInternetAlert"));
    }

    [Fact]
    public void RateUsAlertAfterAThresholdCompletesOnTheEgg()
    {
        Game.Start();
        // Taking 10000 clicks off the account passes the alert's threshold; the "wait 0" frame
        // lets the alert appear.
        Account.Instance.deductClick(10000);
        Game.Run("wait 0");
        Assert.True(Game.Shown("RateUsAlert"));
        Assert.Contains("[url] market://", Game.Run("tap AlertsController rateUsRate"));
        Assert.Contains("[sound] AudioSource 2: taskComplete", Game.Run("pause", "wait 10.2", "resume"));
    }

    [Fact]
    public void ShareSendsTheStoreLink()
    {
        Game.Start();
        // The expected text has two spaces before "Download" and must match exactly.
        Assert.Contains("[share] This is exactly what I was looking for so long!  Download here - https://play.google.com/store/apps/details?id=com.Company.ProductName", Game.Run("tap SocialController share"));
    }

    [Fact]
    public void OpenSettingsShowsThePanel()
    {
        Game.Start();
        Game.Run("tap SocialController openSettings");
        Assert.True(Game.Shown("Settings"));
    }

    [Fact]
    public void AnalyticsStoresTheInstallTimeAndReportsEachEvent()
    {
        Game.Start();
        Assert.True(EncryptedPlayerPrefs.HasKey("install_time"));
        // Moving the install time 30 hours back puts the next event in the second day, so the
        // break event reports Day_2.
        EncryptedPlayerPrefs.SetString("install_time", Game.Time(DateTime.Now.AddHours(-30)));
        var analytics = Analytics.Instance;
        string output = Game.Printed(() =>
        {
            analytics.eggBreak(3, "Visa");
            analytics.addGiftClick();
            analytics.addRibbonEvent(Analytics.AnalyticsValue.Open);
            analytics.addBoostClick();
            analytics.addVideoEvent(AdsController.CallPoint.Boost, AdsController.AdProviders.AdColony);
            analytics.addInterstitialEvent(AdsController.CallPoint.Gift, Analytics.AnalyticsValue.Impression);
            analytics.doublingUsed(Analytics.AnalyticsValue.True);
            analytics.offerwallEvent(AdsController.CallPoint.Cool, Analytics.AnalyticsValue.Complete);
        });
        // Each analytics call prints one [event] line, in call order; RemoveEmptyEntries drops the
        // empty piece after the last newline.
        Assert.Equal(new[]
        {
            "[event] BreakEgg Number=Number_3, Day=Day_2, Type=Reward_Visa",
            "[event] Gift Click=Count",
            "[event] Ribbon Open=Count",
            "[event] Boost Click=Count",
            "[event] Video Boost=AdColony",
            "[event] Interstitial Gift=Impression",
            "[event] Doubling Active=True",
            "[event] OfferWall Cool=Complete"
        }, output.Split('\n', StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void OfferWallsShowOnlineAndTheirCreditsLowerTheClicks()
    {
        Game.Start();
        Assert.Contains("[ad] Fyber offer wall", Game.Run("tap AdsController ShowFyberOfferWall"));
        Assert.Contains("[ad] MyOffers offer wall", Game.Run("tap AdsController showMyOfferOfferwall"));
        Assert.Contains("[ad] NativeX offer wall", Game.Run("tap AdsController showNativeXOfferwall"));
        int before = Game.ClicksLeft();
        // The stub queues the credit for a later frame, which "wait 0" delivers; 10 and 20 lower
        // the clicks by 30, the counter shows the new value, and one Complete event is logged per
        // credited amount.
        string credited = Game.Run("earn myoffers 10 20", "wait 0");
        Assert.Equal(before - 30, Game.ClicksLeft());
        Assert.Equal((before - 30).ToString(), Game.Text("CounterController"));
        Assert.Equal(2, Regex.Matches(credited, @"\[event\] OfferWall Mega=Complete").Count);

        Game.Run("offline", "tap AdsController showMyOfferOfferwall");
        Assert.True(Game.Shown("NoInternetAlert"));
    }

    [Fact]
    public void RewardedVideoPlaysFromTheFirstReadyProviderAndRewards()
    {
        Game.Start();
        Assert.Contains("isVideoAvailable: True", Game.Run("tap AdsController isVideoAvailable"));
        int before = Game.ClicksLeft();
        // A doubling video for 100 takes 200 clicks; the frame after the video finishes delivers
        // the reward.
        Assert.Contains("[ad] AdColony video", Game.Run("tap AdsController PlayVideoAd Doubling 100", "wait 0"));
        Assert.Equal(before - 200, Game.ClicksLeft());
        Assert.Contains("[ad] Vungle video", Game.Run("tap AdsController ShowVideo Gift Vungle 10", "wait 0"));
        Assert.Equal(before - 210, Game.ClicksLeft());

        Game.Run("offline");
        // Offline, no provider has a video ready, so a toast is shown instead of an ad.
        Assert.Contains("[toast] No video available", Game.Run("tap AdsController ShowVideo Gift Fyber 10"));
    }

    [Fact]
    public void BannerIsCreatedAtTheBottomCentreAndShown()
    {
        Game.Start();
        string output = Game.Run("tap AdsController enableBannerAd");
        // The backreference requires the shown banner to carry the same number as the created one;
        // the stub's counter is not reset between launches, so the number can be any value.
        Assert.Matches(@"\[banner\] #(\d+) created at LowerCenter \(BANNER\)\n\[banner\] #\1 shown", output);
    }

    [Fact]
    public void InterstitialWaitsThenShowsAndRewardsOnClose()
    {
        Game.Start();
        int before = Game.ClicksLeft();
        Game.Run("tap AdsController showInterstitial Gift");
        // WaitAlert stays up while the interstitial loads; after 2.1 s the ad shows.
        Assert.True(Game.Shown("WaitAlert"));
        Assert.Contains("[ad] interstitial", Game.Run("wait 2.1"));
        // The stub closes the interstitial on a later frame, so this extra frame is needed before
        // the alert hides and the reward is given.
        Game.Run("wait 0");
        Assert.False(Game.Shown("WaitAlert"));
        Assert.Equal(before - EggController.PERIODICAL_VIDEO_REWARD, Game.ClicksLeft());
    }

    [Fact]
    public void TesterPanelSwitchesProvidersAndSetsTheClicksATapTakes()
    {
        // DevelopmentBuild is passed as setup, so the variable is set before the launch rather
        // than after it.
        Game.Start(Game.DevelopmentBuild);
        Game.Run("tap SocialController openSettings", "type CardInput superMegaTester@email", "tap Settings save");
        // Switching off AdColony makes the next videos come from Vungle.
        Assert.Contains("[toast] AdColony Offline", Game.Run("tap TestPanel SwitchProviders AdColony"));
        Assert.Contains("[ad] Vungle video", Game.Run("tap TestPanel RunDoubling", "tap AlertsController rewardWatch"));
        Assert.Contains("[ad] Vungle video", Game.Run("tap TestPanel runVungle"));
        Assert.Contains("[ad] interstitial", Game.Run("tap TestPanel RunInterstitial", "wait 2.1"));

        Game.Run("tap TestPanel ShowLogs");
        Assert.True(Game.Shown("LogHide"));
        Game.Run("tap TestPanel ShowKeys");
        // ShowKeys writes the providers' app ids into DebugText, and RefreshDebugScreen empties it
        // again.
        Assert.Contains("Vungle: YOUR_VUNGLE_APP_ID", Game.Text("DebugText"));
        Game.Run("tap TestPanel RefreshDebugScreen");
        Assert.Equal("", Game.Text("DebugText"));

        // After the tester sets 7 in the Clicks field, one egg tap takes 7 clicks.
        Game.Run("type Clicks 7", "tap TestPanel SetClicks");
        int before = Game.ClicksLeft();
        Game.Run("tap Egg click");
        Assert.Equal(before - 7, Game.ClicksLeft());
    }

    [Fact]
    public void EggTapTakesAClickAndCrashesAtZero()
    {
        Game.Start();
        Assert.Contains("[sound] AudioSource 1: eggClickNormal", Game.Run("tap Egg click"));
        // One tap from a fresh account leaves 998999, so the account starts at 999000.
        Assert.Equal("998999", Game.Text("CounterController"));

        // Taking 998999 clicks before the launch leaves 1, so the next tap reaches zero and breaks
        // the first egg on the first day.
        Game.Start(() => Account.Instance.deductClick(998999));
        string crash = Game.Run("tap Egg click");
        Assert.Contains("[sound] AudioSource 1: eggCrashFinal", crash);
        Assert.Contains("[event] BreakEgg Number=Number_1, Day=Day_1", crash);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt(RootController.TAG_CRASHED_EGG, 0));
        Assert.Equal("0", Game.Text("CounterController"));
    }

    [Fact]
    public void SlidePanelMovesBetweenItsStopsAndSwitchesDotsAndArrows()
    {
        Game.Start();
        var panel = GameObject.Find("SwypePanel").GetComponent<RectTransform>();
        Game.Run("tap Swype BtnPresed right", "wait 0.8");
        // Precision 0 compares the x values rounded to whole numbers; 0.8 s gives the slide time
        // to finish.
        Assert.Equal(-200, panel.anchoredPosition.x, 0);
        Assert.True(Game.Shown("PageDot2") && !Game.Shown("PageDot1"));
        // At -200 the panel is at its last stop, so only the left arrow is enabled.
        Assert.True(GameObject.Find("ButtonLeft").GetComponent<Image>().enabled);
        Assert.False(GameObject.Find("ButtonRight").GetComponent<Image>().enabled);

        Game.Run("tap Swype BtnPresed left", "wait 0.8");
        Assert.Equal(0, panel.anchoredPosition.x, 0);
        Assert.True(Game.Shown("PageDot1"));
        Assert.True(GameObject.Find("ButtonRight").GetComponent<Button>().enabled);
    }

    [Fact]
    public void ScreenshotIsWrittenAtFourTimesTheSize()
    {
        Game.Start();
        // The stub writes a real file, so the test checks that it exists and then deletes it; the
        // pattern allows digits with dots or commas in the file name.
        var shot = Regex.Match(Game.Run("key RightControl"), @"\[screenshot\] (Screenshot №[\d.,]+\.png) at 4x");
        Assert.True(shot.Success);
        Assert.True(File.Exists(shot.Groups[1].Value));
        File.Delete(shot.Groups[1].Value);
    }

    [Fact]
    public void ToastShowsTheTextAtTheBottom()
    {
        Game.Start();
        Assert.Contains("[toast] Hello (bottom, 213 px up)", Game.Printed(() => Toast.Instance.Show("Hello")));
    }

    [Fact]
    public void RebuilderMarksItselfAndEachChildOnce()
    {
        string start = Game.Start();
        // Rebuilder and its two rows are each marked once during the launch, and the stub prints a
        // rect only the first time it is marked, so a later wait prints no [layout] line.
        Assert.Equal(new[] { "[layout] rebuild Rebuilder", "[layout] rebuild Row1", "[layout] rebuild Row2" }, start.Split('\n').Where(l => l.StartsWith("[layout]")));
        Assert.DoesNotContain("[layout]", Game.Run("wait 0.1"));
    }
}
