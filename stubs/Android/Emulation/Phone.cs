// Stand-in device: the state of the text-screen Android device (installed app, activity stack, other apps on
// screen, receivers, notifications, permissions) and how it answers what an app asks of Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;

namespace Android.Emulation
{
    public static class Phone
    {
        public const double ScreenWidth = 411, ScreenHeight = 731, Density = 2.625;

        static readonly object Gate = new object();
        static readonly List<string> EventLog = new List<string>();
        static readonly List<object> Stack = new List<object>();
        static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> Receivers = new List<(BroadcastReceiver, IntentFilter)>();
        static readonly NotificationManager Notifications = new NotificationManager();

        /// <summary>Where the device tells what happens outside the app (other apps opened, notifications).</summary>
        public static TextWriter Out { get; set; } = Console.Out;

        public static IReadOnlyList<string> Events
        {
            get { lock (Gate) return EventLog.ToList(); }
        }

        public static Assembly App { get; private set; }
        public static string AppDirectory { get; private set; }
        public static AppManifest Manifest { get; private set; } = new AppManifest();
        public static PackageManager PackageManager { get; } = new PackageManager();
        public static Content.Res.AssetManager Assets { get; } = new Content.Res.AssetManager();
        public static ContentResolver ContentResolver { get; } = new ContentResolver();
        public static ResourceLayouts Layouts { get; } = new ResourceLayouts();
        public static DevicePermissions Permissions { get; } = new DevicePermissions();

        /// <summary>The app's private data folder; it outlives a run, as an installed app's data does.</summary>
        public static string FilesDir { get; private set; }

        public static Application Application { get; private set; }
        public static Activity FormsActivity { get; private set; }
        public static bool Closed { get; private set; }
        public static Exception Crash { get; private set; }

        static readonly string[] StockApps =
        {
            "com.android.settings", "com.android.chrome", "com.android.dialer", "com.google.android.gm",
            "com.google.android.apps.maps", "com.android.documentsui",
        };

        /// <summary>Wipes the app's data folder, as "pm clear" does.</summary>
        public static void ClearData(Assembly app)
        {
            Install(app);
            var data = Path.GetDirectoryName(FilesDir);
            if (Directory.Exists(data)) Directory.Delete(data, true);
            Directory.CreateDirectory(FilesDir);
        }

        /// <summary>Installs an app: its manifest and resources beside its assembly.</summary>
        public static void Install(Assembly app)
        {
            App = app;
            AppDirectory = Path.GetDirectoryName(app.Location);
            Manifest = AppManifest.Read(Path.Combine(AppDirectory, "AndroidManifest.xml"), app);
            Assets.Root = AppDirectory;
            FilesDir = Path.Combine(Environment.GetEnvironmentVariable("ANDROID_DEVICE_DATA") ?? Path.Combine(Path.GetTempPath(), "android-device"), Manifest.Package, "files");
            Directory.CreateDirectory(FilesDir);
            PackageManager.Installed.Clear();
            PackageManager.Installed.Add(new PackageInfo { PackageName = Manifest.Package, VersionName = Manifest.VersionName, VersionCode = Manifest.VersionCode });
            foreach (var p in StockApps) PackageManager.Installed.Add(new PackageInfo { PackageName = p, VersionName = "1.0" });
            Looper.UncaughtException = OnUncaught;
        }

        /// <summary>A device switched on afresh: no activities, other apps, receivers, dialogs or crash (the app's data stays).</summary>
        public static void Reset()
        {
            lock (Gate)
            {
                Stack.Clear();
                Receivers.Clear();
                EventLog.Clear();
            }
            lock (Notifications.Posted) Notifications.Posted.Clear();
            foreach (var d in Acr.UserDialogs.UserDialogs.Shown) d.Dispose();
            Overlays.Clear();
            Closed = false;
            Crash = null;
            Application = null;
            FormsActivity = null;
        }

        public static void Event(string text)
        {
            lock (Gate)
            {
                EventLog.Add(text);
                Out?.WriteLine("[device] " + text);
                Out?.Flush();
            }
        }

        internal static Java.Lang.Object GetSystemService(string name)
        {
            // Only the notification and connectivity services exist here, and any other name gives
            // null. Android returns its service for every valid name.
            return name == Context.NotificationService ? Notifications : name == Context.ConnectivityService ? new Net.ConnectivityManager() : (Java.Lang.Object)null;
        }

        public static IReadOnlyList<Notification> PostedNotifications
        {
            get { lock (Notifications.Posted) return Notifications.Posted.Values.ToList(); }
        }

        /// <summary>The top of the screen stack: an activity of the app, or another app's screen.</summary>
        internal static object Top
        {
            get { lock (Gate) return Stack.LastOrDefault(); }
        }

        /// <summary>Starts an activity of the app, or hands the intent to the app that handles it.</summary>
        public static void Launch(Type activityType, Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(activityType);
            activity.Intent = intent;
            var below = Top as Activity;
            below?.SendPause();
            lock (Gate) Stack.Add(activity);
            activity.SendCreate(null);
            if (activity.IsFinishing) return;
            activity.SendStart();
            activity.SendResume();
            below?.SendStop();
        }

        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            if (intent.Component != null && typeof(Activity).IsAssignableFrom(intent.Component))
            {
                Launch(intent.Component, intent);
                return;
            }
            var target = OtherApps.Resolve(intent);
            if (target == null) throw new ActivityNotFoundException("No Activity found to handle " + intent);
            Event("intent " + intent + " -> " + target.Name + ": " + target.Summary);
            var below = Top as Activity;
            below?.SendPause();
            lock (Gate) Stack.Add(new OtherAppScreen(target, from as Activity, requestCode));
            below?.SendStop();
        }

        internal static void Finish(Activity activity)
        {
            bool wasTop;
            lock (Gate)
            {
                wasTop = Stack.LastOrDefault() == activity;
                Stack.Remove(activity);
            }
            if (activity.Resumed) activity.SendPause();
            if (activity.Started) activity.SendStop();
            if (activity.Created) activity.SendDestroy();
            if (wasTop) ReturnToTop(null);
        }

        /// <summary>The user picks on another app's screen: it closes and hands the pick back to the activity that asked.</summary>
        internal static void Pick(OtherAppScreen other, string text, Intent result)
        {
            lock (Gate) Stack.Remove(other);
            Event(other.App.Name + ": picked " + text);
            ReturnToTop(other, result);
        }

        static void ReturnToTop(OtherAppScreen from, Intent result = null)
        {
            if (!(Top is Activity top))
            {
                if (Top == null)
                {
                    Closed = true;
                    Event("the app has closed; the home screen is shown");
                }
                return;
            }
            // Here the result reaches the caller before OnRestart and OnStart. Android delivers
            // OnActivityResult after OnStart, just before OnResume.
            if (from != null && from.RequestCode >= 0 && from.Caller == top) top.SendActivityResult(from.RequestCode, result == null ? Result.Canceled : Result.Ok, result);
            top.SendRestart();
            top.SendStart();
            top.SendResume();
        }

        /// <summary>The back key: a dialog first, then another app's screen, then the app's activity.</summary>
        public static void Back()
        {
            if (Overlays.Top is Overlay o)
            {
                if (o.Cancelable) o.Cancel();
                return;
            }
            var popups = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                if (!popups[popups.Count - 1].SendBackButtonPressed()) Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                return;
            }
            if (Top is OtherAppScreen other)
            {
                lock (Gate) Stack.Remove(other);
                Event("back from " + other.App.Name);
                ReturnToTop(other);
                return;
            }
            (Top as Activity)?.OnBackPressed();
        }

        internal static void Load(Activity activity, Application application)
        {
            FormsActivity = activity;
            Application = application;
            Overlays.WatchFormsAlerts();
        }

        /// <summary>As Xamarin.Forms' Android platform: the top modal page (or the main page) handles back, else a modal is popped.</summary>
        internal static bool SendBackButtonPressed(Application application)
        {
            var main = application?.MainPage;
            if (main == null) return false;
            var modals = main.Navigation.ModalStack;
            var root = modals.Count > 0 ? modals[modals.Count - 1] : main;
            if (root.SendBackButtonPressed()) return true;
            if (modals.Count > 0)
            {
                main.Navigation.PopModalAsync();
                return true;
            }
            return false;
        }

        internal static Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (Gate) Receivers.Add((receiver, filter));
            // Always null here, even for a sticky broadcast. Android returns the current sticky
            // intent that matches the filter.
            return null;
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (Gate) Receivers.RemoveAll(r => r.Receiver == receiver);
        }

        /// <summary>Delivers on the main thread to registered receivers and the app's declared ones.</summary>
        internal static void SendBroadcast(Context from, Intent intent)
        {
            List<BroadcastReceiver> targets;
            // Receivers are matched on the action alone. Android's IntentFilter also checks
            // categories, data and type before delivering.
            lock (Gate) targets = Receivers.Where(r => r.Filter.HasAction(intent.Action)).Select(r => r.Receiver).ToList();
            foreach (var t in DeclaredComponents<BroadcastReceiver>(intent.Action)) targets.Add((BroadcastReceiver)Activator.CreateInstance(t));
            var main = new Handler(Looper.MainLooper);
            foreach (var r in targets) main.Post(() => r.OnReceive(from, intent));
        }

        /// <summary>The app's classes of a kind whose [IntentFilter] names the action.</summary>
        internal static IEnumerable<Type> DeclaredComponents<T>(string action)
        {
            if (App == null) return Enumerable.Empty<Type>();
            return App.GetTypes().Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(action)));
        }

        /// <summary>A new installation's instance-id token: the app's instance-id services are told once.</summary>
        internal static void SendInstanceIdEvent()
        {
            var marker = Path.Combine(FilesDir, "..", "iid-token");
            if (File.Exists(marker)) return;
            File.WriteAllText(marker, Firebase.Iid.FirebaseInstanceId.Instance.Token);
            foreach (var t in DeclaredComponents<Firebase.Iid.FirebaseInstanceIdService>("com.google.firebase.INSTANCE_ID_EVENT"))
            {
                var service = (Firebase.Iid.FirebaseInstanceIdService)Activator.CreateInstance(t);
                service.OnCreate();
                service.OnTokenRefresh();
            }
        }

        /// <summary>The main thread did not answer in time: Android's "isn't responding", and the app is closed.</summary>
        internal static void NotResponding(int millis)
        {
            if (Crash != null) return;
            Crash = new TimeoutException("the main thread was blocked for " + millis / 1000 + " s");
            // The app is closed at once, with no dialog offering to wait.
            Closed = true;
            Util.Log.Error("ActivityManager", "ANR in " + Manifest.Package + ": " + Crash.Message);
            Event((Manifest.Label ?? Manifest.Package) + " isn't responding; closed");
        }

        static void OnUncaught(Exception ex)
        {
            if (Runtime.AndroidEnvironment.Raise(ex)) return;
            Crash = ex;
            Closed = true;
            Util.Log.Error("AndroidRuntime", "FATAL EXCEPTION: main\n" + ex);
            Event((Manifest.Label ?? Manifest.Package) + " has stopped: " + ex.GetType().Name + ": " + ex.Message);
        }
    }

    public sealed class AppManifest
    {
        public string Package { get; set; } = "app";
        public string Label { get; set; }
        public string VersionName { get; set; } = "1.0";
        public int VersionCode { get; set; } = 1;

        internal static AppManifest Read(string path, Assembly app)
        {
            var m = new AppManifest { Package = app.GetName().Name.ToLowerInvariant(), Label = app.GetName().Name };
            if (!File.Exists(path)) return m;
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var root = XDocument.Load(path).Root;
            m.Package = (string)root.Attribute("package") ?? m.Package;
            m.VersionName = (string)root.Attribute(android + "versionName") ?? m.VersionName;
            m.VersionCode = int.TryParse((string)root.Attribute(android + "versionCode"), out var code) ? code : m.VersionCode;
            m.Label = (string)root.Element("application")?.Attribute(android + "label") ?? m.Label;
            return m;
        }
    }

    /// <summary>Another app brought up by an intent; it covers the app until back is pressed.</summary>
    sealed class OtherAppScreen
    {
        public OtherAppScreen(OtherApps.Target app, Activity caller, int requestCode)
        {
            App = app;
            Caller = caller;
            RequestCode = requestCode;
        }

        public OtherApps.Target App { get; }
        public Activity Caller { get; }
        public int RequestCode { get; }
    }

    public sealed class DevicePermissions
    {
        readonly HashSet<string> _granted = new HashSet<string>();
        readonly HashSet<string> _denied = new HashSet<string>();

        public bool WasDenied(string permission)
        {
            lock (_granted) return permission != null && _denied.Contains(permission);
        }

        /// <summary>Asks the user on screen for each permission not yet granted, then answers the activity.</summary>
        internal void Request(Activity activity, string[] permissions, int requestCode)
        {
            var results = new Permission[permissions.Length];
            var index = 0;
            void Next()
            {
                while (index < permissions.Length)
                {
                    lock (_granted)
                    {
                        if (!_granted.Contains(permissions[index])) break;
                    }
                    results[index++] = Permission.Granted;
                }
                if (index == permissions.Length)
                {
                    activity.OnRequestPermissionsResult(requestCode, permissions, results);
                    return;
                }
                var p = permissions[index];
                // One dialog is shown for each permission not yet granted. Android asks once per
                // permission group, so related permissions share an answer.
                var name = p.Substring(p.LastIndexOf('.') + 1).Replace('_', ' ').ToLowerInvariant();
                void Answer(bool allow)
                {
                    lock (_granted)
                    {
                        if (allow) { _granted.Add(p); _denied.Remove(p); }
                        else _denied.Add(p);
                    }
                    results[index++] = allow ? Permission.Granted : Permission.Denied;
                    Next();
                }
                Overlays.Show(new Overlay("Allow " + (Phone.Manifest.Label ?? Phone.Manifest.Package) + " to use " + name + "?", null)
                    .Button("Deny", () => Answer(false))
                    .Button("Allow", () => Answer(true))
                    .OnCancel(() => Answer(false)));
            }
            new Handler(Looper.MainLooper).Post(Next);
        }
    }
}
