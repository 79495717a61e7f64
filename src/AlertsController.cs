/*
 * Keeps a single instance that opens the alert panels and remembers the callbacks for their
 * buttons. Each show method stores its actions and activates its panel. The matching button
 * method, reached from the UI or the player's tap command, deactivates the panel and invokes the
 * stored action. The wait panel closes itself after two seconds through a coroutine, then calls
 * its done action.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the alert panels, its child objects. Each button method hides its panel and runs the
/// action given for that button.
/// </summary>
public class AlertsController : MonoBehaviour
{
    public GameObject rateUsAlert;
    public GameObject noInternetAlert;
    public GameObject rewardAlert;
    public Text rewardText;
    public GameObject waitAlert;
    public GameObject settings;

    private readonly float _waitDelay = 2f;

    private Action _rate;
    private Action _later;
    private Action _take;
    private Action _watch;

    private static AlertsController _instance;

    public static AlertsController Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            // A second instance removes only its own component, so its GameObject and panels stay.
            Destroy(this);
        }
    }

    public void showRateUsAlert(Action rate, Action later)
    {
        _rate = rate;
        _later = later;
        rateUsAlert.SetActive(true);
    }

    public void showNoInternetAlert()
    {
        noInternetAlert.SetActive(true);
    }

    public void showSettings()
    {
        settings.SetActive(true);
    }

    public void showRewardAlert(AdsController.AdType type, int clicks, Action take, Action watch)
    {
        _take = take;
        _watch = watch;
        rewardText.text = clicks.ToString();
        rewardAlert.SetActive(true);
    }

    public void showWaitAlert(Action done)
    {
        waitAlert.SetActive(true);
        StartCoroutine(wait(done));
    }

    private IEnumerator wait(Action done)
    {
        yield return new WaitForSeconds(_waitDelay);
        waitAlert.SetActive(false);
        done();
    }

    public void rateUsRate()
    {
        rateUsAlert.SetActive(false);
        // showRateUsAlert must have run first. Otherwise _rate is null and the call throws, which
        // Engine.Send logs.
        _rate();
    }

    public void rateUsLater()
    {
        rateUsAlert.SetActive(false);
        _later();
    }

    public void noInternetOk()
    {
        noInternetAlert.SetActive(false);
    }

    public void rewardTake()
    {
        rewardAlert.SetActive(false);
        _take();
    }

    public void rewardWatch()
    {
        rewardAlert.SetActive(false);
        _watch();
    }
}
