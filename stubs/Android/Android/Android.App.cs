// Stand-in for Mono.Android: android.app. Activities are driven by the text device (Android.Emulation.Phone).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Emulation;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    /// <summary>
    /// Android also defines Max (5) and Unspecified, which this stub lacks.
    /// </summary>
    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
    }

    public class Activity : ContextWrapper
    {
        internal bool Created, Started, Resumed, Destroyed;

        /// <summary>The intent the activity was started with.</summary>
        public Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        public string Title { get; set; }

        /// <summary>Right-to-left when the device's language is written that way.</summary>
        public LayoutDirection LayoutDirection => CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? LayoutDirection.Rtl : LayoutDirection.Ltr;

        internal readonly List<View> ContentViews = new List<View>();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults) { }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>Default back: the activity finishes.</summary>
        public virtual void OnBackPressed() => Finish();

        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            Phone.Finish(this);
        }

        /// <summary>True once the user has denied the permission, as Android answers.</summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => Phone.Permissions.WasDenied(permission);

        public void RequestPermissions(string[] permissions, int requestCode) => Phone.Permissions.Request(this, permissions, requestCode);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => Phone.StartActivity(this, intent, requestCode);

        public void SetContentView(int layoutResId) => SetContentView(Phone.Layouts.Inflate(this, layoutResId));

        public void SetContentView(View view)
        {
            ContentViews.Clear();
            ContentViews.Add(view);
        }

        public void AddContentView(View view)
        {
            ContentViews.Add(view);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return ContentViews.Select(v => v.FindViewById<T>(id)).FirstOrDefault(v => v != null);
        }

        /// <summary>
        /// Always posts to the main looper, whereas Android runs the action at once when called on
        /// the UI thread and posts only from other threads.
        /// </summary>
        public void RunOnUiThread(Action action) => new Handler(Looper.MainLooper).Post(action);

        internal void SendCreate(Bundle state) { Created = true; OnCreate(state); }
        internal void SendStart() { Started = true; OnStart(); }
        internal void SendRestart() => OnRestart();
        internal void SendResume() { Resumed = true; OnResume(); }
        internal void SendPause() { Resumed = false; OnPause(); }
        internal void SendStop() { Started = false; OnStop(); }
        internal void SendDestroy() { Destroyed = true; OnDestroy(); }
        internal void SendActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    public class Service : ContextWrapper
    {
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        /// <summary>
        /// Stays 0 unless SetWhen is called, whereas Android sets it to the creation time by
        /// default.
        /// </summary>
        public long When { get; internal set; }

        public class Builder : Java.Lang.Object
        {
            readonly Notification _n = new Notification();

            public Builder(Context context, string channelId)
            {
                _n.ChannelId = channelId;
            }

            public Builder SetContentTitle(string title) { _n.Title = title; return this; }
            public Builder SetContentText(string text) { _n.Text = text; return this; }
            /// <summary>
            /// The icon is ignored: Android rejects a notification posted with no valid small icon
            /// with IllegalArgumentException, while this stub posts it.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            /// <summary>
            /// Ignored, whereas on Android auto-cancel removes the notification when the user taps
            /// it.
            /// </summary>
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetWhen(long when) { _n.When = when; return this; }
            public Notification Build() => _n;
        }
    }

    /// <summary>Channels and posted notifications; a posted notification is shown on the device's screen.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        internal readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();
        internal readonly SortedDictionary<int, Notification> Posted = new SortedDictionary<int, Notification>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (Channels) Channels[channel.Id] = channel;
        }

        public void Notify(int id, Notification notification)
        {
            if (notification.ChannelId != null && Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                lock (Channels)
                {
                    if (!Channels.ContainsKey(notification.ChannelId))
                    {
                        Android.Util.Log.Error("NotificationService", "No Channel found for pkg=" + Phone.Manifest.Package + ", channelId=" + notification.ChannelId);
                        return;
                    }
                }
            }
            lock (Posted) Posted[id] = notification;
            Phone.Event("notification: " + notification.Title + " - " + notification.Text);
        }

        public void Cancel(int id)
        {
            lock (Posted) Posted.Remove(id);
        }
    }
}
