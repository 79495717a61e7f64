/*
 * Grants a recurring prize every PRIZE_DELAY_HOUR hours of wall-clock time and keeps the next due
 * time in encrypted prefs under TAG_PRIZE_TIME. Start and each resume call readTime, which either
 * loads that time and runs checkPrize, or creates it on first run. While the app is in the
 * foreground, a coroutine repeats the check. On pause the coroutine stops and a repeating local
 * notification is scheduled for the due time; on resume that notification is cancelled, so the two
 * paths do not both report the same slot.
 */
using Area730.Notifications;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class PrizeController : MonoBehaviour
{
    public UnityEvent givePrize;

    private DateTime _prizeTime;

    private readonly string TAG_PRIZE_TIME = "prz_time";
    private readonly int PRIZE_DELAY_HOUR = 4;

    void Start()
    {
        readTime();
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            //handle the notification 
            AndroidNotifications.cancelNotification((int)RootController.NotificationIds.Prize);

            readTime();
            StartCoroutine(prizeChecker());
        }
        else
        {
            setupNotification();
            StopAllCoroutines();
        }
    }

    private void readTime()
    {
        if (EncryptedPlayerPrefs.HasKey(TAG_PRIZE_TIME))
        {
            // The stored value is DateTime.ToBinary output written as a decimal string, and
            // FromBinary turns it back into the same instant and Kind.
            _prizeTime = DateTime.FromBinary(Convert.ToInt64(EncryptedPlayerPrefs.GetString(TAG_PRIZE_TIME, String.Empty)));

            checkPrize();
        }
        else
        {
            // First run: the first prize is due 4 hours from now and nothing is granted yet.
            _prizeTime = DateTime.Now.AddHours(PRIZE_DELAY_HOUR);
            EncryptedPlayerPrefs.SetString(TAG_PRIZE_TIME, _prizeTime.ToBinary().ToString());
        }
    }

    private IEnumerator prizeChecker()
    {
        while (true)
        {
            // WaitForSeconds counts scaled game time, so the check runs about every 5 seconds
            // while the time scale is 1.
            yield return new WaitForSeconds(5);
            checkPrize();
        }
    }

    private void checkPrize()
    {
        if (DateTime.Now.CompareTo(_prizeTime) >= 0)
        {
            // givePrize fires once per check, however many slots were missed.
            if (givePrize != null)
                givePrize.Invoke();

            // Steps forward in whole 4-hour slots until the due time is in the future: due 10:00
            // and checked at 19:00 gives 14:00, then 18:00, then 22:00.
            while (DateTime.Now.CompareTo(_prizeTime) > 0)
            {
                _prizeTime = _prizeTime.AddHours(PRIZE_DELAY_HOUR);
            }
            EncryptedPlayerPrefs.SetString(TAG_PRIZE_TIME, _prizeTime.ToBinary().ToString());
        }
    }

    private void setupNotification()
    {
        String title = "Visa Gift Card";
        String message = "Your gift is already here!";
        TimeSpan interval = new TimeSpan(PRIZE_DELAY_HOUR, 0, 0);

        // Time left until _prizeTime; after that first delivery the notification repeats every 4
        // hours, following the same slot schedule as checkPrize.
        var delay = _prizeTime.Subtract(DateTime.Now);
        Debug.Log("setupNotification delay: " + delay.TotalMinutes);

        var builder = new NotificationBuilder((int)RootController.NotificationIds.Prize, title, message)
            .setTicker(title)
            .setLargeIcon("icon")
            .setSmallIcon("notification_icon")
            .setDefaults(1)
            .setDelay(delay)
            .setInterval(interval)
            .setRepeating(true)
            .setAutoCancel(true);


        AndroidNotifications.scheduleNotification(builder.build());
    }
}
