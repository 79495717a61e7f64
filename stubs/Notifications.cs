// Stand-in for the Area730 Android local-notifications plugin: scheduling and cancelling print one
// [notification] line each.
using System;

namespace Area730.Notifications
{
    public class Notification
    {
        internal int id;
        internal string title, body;
        internal TimeSpan delay, interval;
        internal bool repeating;
    }

    public class NotificationBuilder
    {
        readonly Notification notification = new Notification();

        public NotificationBuilder(int id, string title, string body)
        {
            notification.id = id;
            notification.title = title;
            notification.body = body;
        }

        /// <summary>
        /// The ticker, icons, defaults and auto-cancel are dropped here; the plugin applies them to
        /// the Android notification.
        /// </summary>
        public NotificationBuilder setTicker(string ticker) { return this; }
        public NotificationBuilder setLargeIcon(string icon) { return this; }
        public NotificationBuilder setSmallIcon(string icon) { return this; }
        public NotificationBuilder setDefaults(int defaults) { return this; }
        public NotificationBuilder setAutoCancel(bool autoCancel) { return this; }
        public NotificationBuilder setDelay(TimeSpan delay) { notification.delay = delay; return this; }
        public NotificationBuilder setInterval(TimeSpan interval) { notification.interval = interval; return this; }
        public NotificationBuilder setRepeating(bool repeating) { notification.repeating = repeating; return this; }
        public Notification build() { return notification; }
    }

    public static class AndroidNotifications
    {
        public static void cancelNotification(int id)
        {
            Console.WriteLine("[notification] cancel #" + id);
        }

        public static void scheduleNotification(Notification n)
        {
            Console.WriteLine("[notification] schedule #" + n.id + " \"" + n.title + "\" \"" + n.body + "\" at "
                + DateTime.Now.Add(n.delay).ToString("yyyy-MM-dd HH:mm") + (n.repeating ? ", every " + n.interval.TotalHours + " h" : ""));
        }
    }
}
