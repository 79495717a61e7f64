/*
 * Handles sharing, the settings shortcut and the rate-us prompt. Until the player counts as rated,
 * either through a crashed egg or the hide flag, balanceChange listens to Account.OnBalanceChange.
 * It shows the rate alert each time the balance falls past the next threshold. Opening the store
 * records rateUsTime. When the app resumes more than 10 seconds later, the prompt is hidden for
 * good and the listener is removed. If the store was opened from the alert rather than the button,
 * EggController.rateUsComplete also runs.
 */
using System;
using UnityEngine;

public class SocialController : MonoBehaviour
{
    public GameObject rateUsButton;
    private bool rated;

    public EggController _eggController;

    private readonly string TAG_HIDE_RATEUS = "hide_rateus";
    private static readonly string TAG_HIDE_RATEUS_ITERATOR = "hide_rateus_iterator";

    /// <summary>
    /// Rate-us prompt interval. The smaller step applies while clicks left are within
    /// rateUsFirstInterval of Account.maxValue.
    /// </summary>
    private int rateUsFirstInterval = 10000;   // for first 10000 clicks
    private int rateUsUsualInterval = 100000;    // for next 100000 clicks

    private int rateUsInterval;

    private DateTime rateUsTime = DateTime.MinValue;

    private bool isButton = true;

    void Start()
    {
        if (Account.Instance.getClickLeft() + rateUsFirstInterval >= Account.maxValue)
        {
            rateUsInterval = rateUsFirstInterval;
        }
        else
        {
            rateUsInterval = rateUsUsualInterval;
        }

        // A stored crashed-egg value above 0 or the hide flag set to 1 marks the player as rated;
        // in that case balanceChange is never subscribed, so no threshold checks happen.
        rated = EncryptedPlayerPrefs.GetInt(RootController.TAG_CRASHED_EGG, 0) > 0 || EncryptedPlayerPrefs.GetInt(TAG_HIDE_RATEUS, 0) == 1;
            
        if (rated)
        {
            rateUsButton.SetActive(false);
        }

        if (!rated)
        {
            Account.OnBalanceChange += balanceChange;
        }
    }

    void Update()
    {
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            /*Handle rate Us*/
            if (!rateUsTime.Equals(DateTime.MinValue))
            {
                TimeSpan elapsed = DateTime.Now.Subtract(rateUsTime);

                // CompareTo returns 1 only for a strictly longer span, so a return after 10
                // seconds or less leaves the prompt active.
                if(elapsed.CompareTo(new TimeSpan(0, 0, 10)) == 1)
                {
                    EncryptedPlayerPrefs.SetInt(TAG_HIDE_RATEUS, 1);
                    rateUsButton.SetActive(false);
                    rated = true;
                    Account.OnBalanceChange -= balanceChange;

                    if (!isButton)
                    {
                        _eggController.rateUsComplete();   
                    }
                }
                
            }
            rateUsTime = DateTime.MinValue;
        }
    }

    public void share()
    {
        UM_ShareUtility.ShareMedia(string.Empty, "This is exactly what I was looking for so long! \n"
            + "Download here - https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
    }

    public void balanceChange(int balance)
    {
        if (!rated)
        {
            // The threshold drops one interval per prompt shown. With interval 10000, the first
            // prompt comes at maxValue - magicNumber - 10000, the second at -20000. The counter
            // advances only when online, so offline skips no step.
            if (balance <= Account.maxValue - Account.magicNumber - rateUsInterval * PlayerPrefs.GetInt(TAG_HIDE_RATEUS_ITERATOR, 1))
            {
                if (Utils.isOnline())
                {
                    // The first delegate opens the store page and sets isButton to false, so the
                    // resume handler will call rateUsComplete; the second delegate does nothing.
                    AlertsController.Instance.showRateUsAlert(
                        delegate
                        {
                            Application.OpenURL(
                            "market://details?id=" + Application.bundleIdentifier);
                            rateUsTime = DateTime.Now;
                            isButton = false;
                        }, 
                        delegate
                        {
                            
                        });
                    

                    // The iterator advances when the alert is shown, whichever choice is made, so
                    // a declined prompt waits for the next threshold.
                    PlayerPrefs.SetInt(TAG_HIDE_RATEUS_ITERATOR,
                        PlayerPrefs.GetInt(TAG_HIDE_RATEUS_ITERATOR, 1) + 1);
                }
            }

            // Re-picks the interval after every change. Once the first 10000 clicks are spent, the
            // 100000 step applies, and the stored iterator multiplies it: iterator 2 puts the next
            // threshold at maxValue - magicNumber - 200000.
            if (Account.Instance.getClickLeft() + rateUsFirstInterval >= Account.maxValue)
            {
                rateUsInterval = rateUsFirstInterval;
            }
            else
            {
                rateUsInterval = rateUsUsualInterval;
            }
        }
    }

    public void rateUs()
    {
        if (Utils.isOnline())
        {
            Toast.Instance.Show("Like our app? Rate your experience!");
            Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
            rateUsTime = DateTime.Now;
            // isButton true stops the resume handler from calling rateUsComplete for a visit
            // started from the button.
            isButton = true;
        }
        else
        {
            AlertsController.Instance.showNoInternetAlert();
        }
    }

    public void openSettings()
    {
        AlertsController.Instance.showSettings();
    }
}
