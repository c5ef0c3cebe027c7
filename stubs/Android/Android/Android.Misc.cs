// Stand-in for Mono.Android: android.runtime, android.util (logcat to stderr), android.net, android.provider,
// android.text and the framework's own resource ids.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        /// <summary>Raised for an exception nothing caught on the main thread, before the app is stopped.</summary>
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static bool Raise(Exception ex)
        {
            var args = new RaiseThrowableEventArgs(ex);
            UnhandledExceptionRaiser?.Invoke(null, args);
            return args.Handled;
        }
    }
}

namespace Android.Util
{
    public enum LogPriority
    {
        Verbose = 2,
        Debug = 3,
        Info = 4,
        Warn = 5,
        Error = 6,
        Assert = 7,
    }

    /// <summary>Logcat: every line goes to standard error as "D/tag: message".</summary>
    public static class Log
    {
        static readonly object Gate = new object();

        public static int WriteLine(LogPriority priority, string tag, string msg)
        {
            var p = "??VDIWEA"[(int)priority];
            lock (Gate)
            {
                Console.Error.WriteLine(p + "/" + tag + ": " + msg);
            }
            // Android's Log throws on a null message and returns the bytes written; this stub
            // writes a null message as empty and returns the message's length.
            return msg?.Length ?? 0;
        }

        public static int Verbose(string tag, string msg) => WriteLine(LogPriority.Verbose, tag, msg);
        public static int Debug(string tag, string msg) => WriteLine(LogPriority.Debug, tag, msg);
        public static int Info(string tag, string msg) => WriteLine(LogPriority.Info, tag, msg);
        public static int Warn(string tag, string msg) => WriteLine(LogPriority.Warn, tag, msg);
        public static int Error(string tag, string msg) => WriteLine(LogPriority.Error, tag, msg);
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string _text;

        Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromParts(string scheme, string ssp, string fragment) => new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));

        public string Scheme
        {
            get
            {
                // Any colon counts here; Android takes the scheme only from a colon before the
                // first '/', '?' or '#'.
                var i = _text.IndexOf(':');
                return i > 0 ? _text.Substring(0, i) : null;
            }
        }

        /// <summary>
        /// A fragment stays in this part here; Android splits it off.
        /// </summary>
        public string SchemeSpecificPart => Scheme == null ? _text : System.Uri.UnescapeDataString(_text.Substring(Scheme.Length + 1));

        public override string ToString() => _text;
    }
}

namespace Android.Net
{
    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected { get; internal set; }
        public string TypeName { get; internal set; }
    }

    /// <summary>The device is on Wi-Fi whenever the machine it runs on has a network up.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? new NetworkInfo { IsConnected = true, TypeName = "WIFI" } : null;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocaleSettings = "android.settings.LOCALE_SETTINGS";
        public const string ActionSettings = "android.settings.SETTINGS";
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        TextFlagMultiLine = 0x20000,
        TextVariationPassword = 0x80,
    }
}

namespace Android.Text.Method
{
    /// <summary>Shows text as dots, as a password field does.</summary>
    public class PasswordTransformationMethod : Java.Lang.Object
    {
        public string GetTransformation(string source) => new string('•', source?.Length ?? 0);
    }
}

namespace Android
{
    /// <summary>The framework's resource ids (android.R).</summary>
    public static class Resource
    {
        public static class Id
        {
            public const int Home = 0x0102002c;
            public const int Content = 0x01020002;
        }
    }
}
