/*
 * Builds the object trees of the two scenes and registers their builders with Engine under
 * "splash" and "main". Each builder creates GameObjects and adds components. It then fills the
 * scripts' public fields with the objects, components and sprites they use, and returns the root
 * objects. The order of those roots sets the order in which the engine calls their lifecycle
 * methods.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes as the editor would have wired them. Objects that hold a script are
/// named after it; the egg is "Egg".
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // A name that was never registered makes LoadScene throw KeyNotFoundException from the
        // dictionary lookup.
        Engine.RegisterScene("splash", SplashScene);
        Engine.RegisterScene("main", MainScene);
    }

    static GameObject[] SplashScene()
    {
        var ads = new GameObject("AdsController");
        ads.AddComponent<AdsController>();
        var analytics = new GameObject("Analytics");
        analytics.AddComponent<Analytics>();

        var audio = new GameObject("AudioManager");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioSource>();
        var audioManager = audio.AddComponent<AudioManager>();
        // GetFields returns public fields. Every public AudioClip field of AudioManager, including
        // one added later, gets a new clip named after that field.
        foreach (var field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(audioManager, new AudioClip(field.Name));

        var toast = new GameObject("Toast");
        toast.AddComponent<Toast>();

        var splash = new GameObject("SplashScreen");
        splash.AddComponent<SplashScreen>()._emulatorAlerts = new GameObject("EmulatorAlert", splash, false);
        // Wake and Frame go through the roots in this order, so Awake, OnEnable and Start reach
        // the singletons before SplashScreen.
        return new[] { ads, analytics, audio, toast, splash };
    }

    static GameObject[] MainScene()
    {
        var root = new GameObject("RootController");
        var rootController = root.AddComponent<RootController>();
        rootController.Tutorial = new GameObject("Tutorial");
        var tutorial = rootController.Tutorial.AddComponent<Tutorial>();
        tutorial._tutor1 = new GameObject("TutorialPage1", rootController.Tutorial);
        tutorial._tutor2 = new GameObject("TutorialPage2", rootController.Tutorial);
        tutorial._tutor3 = new GameObject("TutorialPage3", rootController.Tutorial);
        rootController.FirstScreen = new GameObject("FirstScreen");

        var counterObject = new GameObject("CounterController");
        // CounterController looks up this Text in its Awake, so the object must carry one.
        counterObject.AddComponent<Text>();
        var counter = counterObject.AddComponent<CounterController>();

        var egg = new GameObject("Egg");
        var eggController = egg.AddComponent<EggController>();
        // The egg, the test panel and nothing else share this one CounterController, so both
        // update the same on-screen count.
        eggController._counterController = counter;

        var testPanelObject = new GameObject("TestPanel", null, false);
        testPanelObject.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 1200);
        var testPanel = testPanelObject.AddComponent<TestPanel>();
        testPanel.logWindow = new GameObject("LogWindow", testPanelObject);
        new GameObject("DebugText", testPanel.logWindow).AddComponent<Text>();
        testPanel.logShow = new GameObject("LogShow", testPanelObject);
        testPanel.logHide = new GameObject("LogHide", testPanelObject, false);
        testPanel.klicks = new GameObject("Clicks", testPanelObject).AddComponent<Text>();
        testPanel._counterController = counter;

        var settingsObject = new GameObject("Settings", null, false);
        var settings = settingsObject.AddComponent<Settings>();
        settings.sounds = new GameObject("SoundButton", settingsObject).AddComponent<Image>();
        settings.inputText = new GameObject("CardInput", settingsObject).AddComponent<InputField>();
        settings.soundOn = new Sprite("soundOn");
        settings.soundOff = new Sprite("soundOff");
        settings.pnl = testPanelObject;

        var alertsObject = new GameObject("AlertsController");
        var alerts = alertsObject.AddComponent<AlertsController>();
        alerts.rateUsAlert = new GameObject("RateUsAlert", alertsObject, false);
        alerts.noInternetAlert = new GameObject("NoInternetAlert", alertsObject, false);
        alerts.rewardAlert = new GameObject("RewardAlert", alertsObject, false);
        // rewardText sits inside the reward panel, so showRewardAlert fills in the number and
        // shows both together.
        alerts.rewardText = new GameObject("RewardText", alerts.rewardAlert).AddComponent<Text>();
        alerts.waitAlert = new GameObject("WaitAlert", alertsObject, false);
        // AlertsController.showSettings activates the Settings object through this field.
        alerts.settings = settingsObject;

        var social = new GameObject("SocialController");
        var socialController = social.AddComponent<SocialController>();
        socialController.rateUsButton = new GameObject("RateUsButton", social);
        socialController._eggController = eggController;

        var prize = new GameObject("PrizeController");
        var prizeController = prize.AddComponent<PrizeController>();
        // The event is created here because no serialized copy exists. The listener reads
        // AudioManager.Instance on each invoke, so it reaches the AudioManager built in the splash
        // scene as long as that object still exists.
        prizeController.givePrize = new UnityEngine.Events.UnityEvent();
        prizeController.givePrize.AddListener(() => AudioManager.Instance.playGotPrize());

        var scroll = new GameObject("ScrollRect");
        // A value of 0.5 starts the scroll view at its horizontal middle.
        scroll.AddComponent<ScrollRect>().horizontalNormalizedPosition = 0.5f;
        var swype = new GameObject("Swype", scroll).AddComponent<Swype>();
        // The Animator goes on the ScrollRect object, which is the Swype's parent and what
        // parentAnimator refers to.
        swype.parentAnimator = scroll.AddComponent<Animator>();
        swype.pnl = new GameObject("SwypePanel", swype.gameObject);
        swype.img = new GameObject("SwypeImage", swype.pnl);
        swype.img.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
        swype.round1 = new GameObject("PageDot1", swype.gameObject);
        swype.round2 = new GameObject("PageDot2", swype.gameObject);
        swype.buttonLeft = new GameObject("ButtonLeft", swype.gameObject);
        swype.buttonRight = new GameObject("ButtonRight", swype.gameObject);
        // Both arrows get a Button and an Image with the arrow sprite, so look prints them with
        // [arrow].
        foreach (var button in new[] { swype.buttonLeft, swype.buttonRight })
        {
            button.AddComponent<Button>();
            button.AddComponent<Image>().sprite = new Sprite("arrow");
        }

        var screenshot = new GameObject("Screenshot");
        screenshot.AddComponent<Screenshot>();

        var rebuilder = new GameObject("Rebuilder");
        rebuilder.AddComponent<Rebuilder>();
        new GameObject("Row1", rebuilder);
        new GameObject("Row2", rebuilder);

        // Only these objects join Engine.roots. Every other object built here is reached through
        // them as a child.
        return new[] { root, counterObject, egg, alertsObject, settingsObject, testPanelObject, social, prize, scroll, screenshot, rebuilder };
    }
}
