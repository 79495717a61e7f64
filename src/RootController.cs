/*
 * Sets up the root UI on launch and schedules the recurring reminder notification. On the first
 * launch, tracked by the TAG_FIRST_LAUNCH flag in plain PlayerPrefs, it places the tutorial and
 * first-screen prefabs under its own transform and sets the flag. On later launches it enables the
 * banner ad instead; on the first run Tutorial.close does that. It also holds the notification ids
 * and the crashed-egg key that other controllers read.
 */
using Area730.Notifications;
using System;
using UnityEngine;

public class RootController : MonoBehaviour
{
    public static readonly string TAG_CRASHED_EGG = "crashed_egg";

    private readonly string TAG_FIRST_LAUNCH = "is_first";

    public GameObject Tutorial;
    public GameObject FirstScreen;

    /// <summary>
    /// Ids passed to the notification plugin: Prize is 1 and Daily follows as 2, so each kind can
    /// be cancelled or rescheduled on its own.
    /// </summary>
    public enum NotificationIds
    {
        Prize = 1,
        Daily
    }

    void Start()
    {
        if (PlayerPrefs.GetInt(TAG_FIRST_LAUNCH, 0) == 0)
        {
            var _tutorial = Instantiate(Tutorial);
            _tutorial.transform.SetParent(this.transform);
            _tutorial.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            _tutorial.transform.localScale = new Vector3(1, 1, 1);

            var _firstScreen = Instantiate(FirstScreen);
            _firstScreen.transform.SetParent(this.transform);
            _firstScreen.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
            _firstScreen.transform.localScale = new Vector3(1, 1, 1);

            PlayerPrefs.SetInt(TAG_FIRST_LAUNCH, 1);
        }
        else
        {
            AdsController.Instance.enableBannerAd();
        }

        // schedule daily notification every 2 days from 13h
        resetNotification();
    }


    void Update()
    {

    }

    private void resetNotification()
    {
        // Cancels the Daily id before scheduling, so each launch restarts the 48-hour cycle from
        // the new start time.
        AndroidNotifications.cancelNotification((int)NotificationIds.Daily);

        String title = "Visa Gift Card";
        String message = "Do not forget to visit us!";
        // Adds one day and shifts the hour to 13 while keeping minutes and seconds: at 09:40 this
        // gives tomorrow 13:40, at 20:15 tomorrow 13:15.
        var date = DateTime.Now.AddDays(1).AddHours(13 - DateTime.Now.Hour);
        TimeSpan interval = new TimeSpan(48, 0, 0);

        var delay = date.Subtract(DateTime.Now);

        var builder = new NotificationBuilder((int)NotificationIds.Daily, title, message)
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
