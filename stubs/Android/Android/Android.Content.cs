// Stand-in for Mono.Android: android.content. A Context hands its requests to the text device (Android.Emulation.Phone).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Emulation;
using Android.OS;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string ConnectivityService = "connectivity";
        public const string AlarmService = "alarm";

        public virtual string PackageName => Phone.Manifest.Package;
        public virtual PM.PackageManager PackageManager => Phone.PackageManager;
        public virtual Res.AssetManager Assets => Phone.Assets;
        public virtual ContentResolver ContentResolver => Phone.ContentResolver;
        /// <summary>
        /// This is always this context here; on Android it is the process's Application object.
        /// </summary>
        public virtual Context ApplicationContext => this;
        public virtual Java.IO.File FilesDir => new Java.IO.File(Phone.FilesDir);

        public virtual Java.Lang.Object GetSystemService(string name) => Phone.GetSystemService(name);

        public virtual void StartActivity(Intent intent) => Phone.StartActivity(this, intent, -1);

        public virtual void SendBroadcast(Intent intent) => Phone.SendBroadcast(this, intent);

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => Phone.RegisterReceiver(receiver, filter);

        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => Phone.UnregisterReceiver(receiver);
    }

    public class ContextWrapper : Context
    {
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
        NewTask = 0x10000000,
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        GrantReadUriPermission = 0x00000001,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionPick = "android.intent.action.PICK";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraCc = "android.intent.extra.CC";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        Bundle _extras;

        public Intent() { }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>
        /// The context is ignored here; Android also records its package in the component, which
        /// ToString fills in from the manifest instead.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        /// <summary>
        /// Categories are not copied here, unlike Android's copy constructor, so the copy starts
        /// with none.
        /// </summary>
        public Intent(Intent other)
        {
            Action = other.Action;
            Data = other.Data;
            Type = other.Type;
            Flags = other.Flags;
            Component = other.Component;
            Package = other.Package;
            if (other._extras != null) _extras = new Bundle(other._extras);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public string Package { get; set; }
        public Type Component { get; set; }
        public ICollection<string> Categories { get; } = new List<string>();

        /// <summary>Null until an extra is put, as on Android.</summary>
        public Bundle Extras => _extras == null ? null : new Bundle(_extras);

        Intent Put(string name, object value)
        {
            (_extras ?? (_extras = new Bundle())).Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, string[] value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, long value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, Intent value) => Put(name, value);
        public Intent PutExtras(Bundle extras)
        {
            foreach (var k in extras.KeySet()) Put(k, extras.Get(k));
            return this;
        }

        public string GetStringExtra(string name) => _extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => _extras?.GetInt(name, defaultValue) ?? defaultValue;
        public string[] GetStringArrayExtra(string name) => _extras?.GetStringArray(name);
        public bool HasExtra(string name) => _extras?.ContainsKey(name) ?? false;
        public void RemoveExtra(string name) => _extras?.Remove(name);
        internal object GetExtra(string name) => _extras?.Get(name);

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; Type = null; return this; }
        public Intent SetType(string type) { Type = type; Data = null; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetPackage(string package) { Package = package; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }

        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);
        }

        /// <summary>Written as Android's Intent.toString() writes it.</summary>
        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (Categories.Count > 0) parts.Add("cat=[" + string.Join(",", Categories) + "]");
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (Flags != 0) parts.Add("flg=0x" + ((int)Flags).ToString("x"));
            if (Package != null) parts.Add("pkg=" + Package);
            if (Component != null) parts.Add("cmp=" + Phone.Manifest.Package + "/" + Component.FullName);
            if (_extras != null) parts.Add("(has extras)");
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> _actions = new List<string>();

        public IntentFilter() { }

        public IntentFilter(string action)
        {
            _actions.Add(action);
        }

        /// <summary>
        /// Android skips an action already in the filter; this stub adds it again.
        /// </summary>
        public void AddAction(string action) => _actions.Add(action);

        public bool HasAction(string action) => _actions.Contains(action);

        public IEnumerable<string> Actions => _actions;
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    /// <summary>Content provider access; the device's one provider is its contacts' phone numbers.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        /// <summary>
        /// The selection, its arguments and the sort order are ignored here; Android's provider
        /// filters and sorts by them.
        /// </summary>
        public Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => Contacts.Query(uri, projection);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
    }
}

namespace Android.Content
{
    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }
}
