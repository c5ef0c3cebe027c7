using System;
using Android.App;
using Android.Content;
using Android.OS;
using BelvoVio.Controls.Notifications;

namespace BelvoVio.Droid.Controls.Notifications
{
    /// <summary>
    /// Posts a notification on BaseActivity's channel at the next time of day given: later today,
    /// or tomorrow once that time has passed. It is kept only while the app runs.
    /// </summary>
    public class NotificationService : INotification
    {
        private static int _nextId;
        private readonly Handler _handler = new Handler(Looper.MainLooper);

        public void SetNotification(TimeSpan notificationTime, string title, string message)
        {
            var now = DateTime.Now;
            var at = now.Date + notificationTime;
            if (at < now) at = at.AddDays(1);

            var id = ++_nextId;
            _handler.PostDelayed(() =>
            {
                var context = Xamarin.Forms.Forms.Context;
                var notification = new Notification.Builder(context, BaseActivity.CHANNEL_ID)
                    .SetContentTitle(title)
                    .SetContentText(message)
                    .SetAutoCancel(true)
                    .Build();
                ((NotificationManager)context.GetSystemService(Context.NotificationService)).Notify(id, notification);
            }, (long)(at - now).TotalMilliseconds);
        }
    }
}
