// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init, the platform services Xamarin.Forms needs, and the
// ExportRenderer attribute (Xamarin.Forms' own, read by its Registrar).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Emulation;
using Android.OS;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }

        public ExportRendererAttribute(Type handler, Type target, Type[] supportedVisuals) : base(handler, target, supportedVisuals) { }
    }

    public class ViewInitializedEventArgs : EventArgs
    {
        public AView NativeView { get; internal set; }
        public VisualElement View { get; internal set; }
    }

    public static class Forms
    {
        /// <summary>The activity Forms.Init was given.</summary>
        public static Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static event EventHandler<ViewInitializedEventArgs> ViewInitialized;

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized) return;
            Device.PlatformServices = new Platform.Android.AndroidPlatformServices();
            Device.Info = new Platform.Android.AndroidDeviceInfo();
            // The idiom here is always Phone, whereas Xamarin.Forms on Android picks Tablet when
            // the device's smallest screen width is 600 dp or more.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection((activity as global::Android.App.Activity)?.LayoutDirection == global::Android.Views.LayoutDirection.Rtl ? FlowDirection.RightToLeft : FlowDirection.LeftToRight);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.ResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }

        internal static void SendViewInitialized(VisualElement view, AView nativeView)
        {
            ViewInitialized?.Invoke(view, new ViewInitializedEventArgs { View = view, NativeView = nativeView });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class AndroidDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(Phone.ScreenWidth * Phone.Density, Phone.ScreenHeight * Phone.Density);
        public override Size ScaledScreenSize => new Size(Phone.ScreenWidth, Phone.ScreenHeight);
        public override double ScalingFactor => Phone.Density;
    }

    internal sealed class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var d = new ResourceDictionary();
            // Each style here sets only a fixed font size, whereas Xamarin.Forms on Android builds
            // these styles from the theme's text appearances.
            void Add(string key, double size) => d[key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
            Add(Device.Styles.TitleStyleKey, 24);
            Add(Device.Styles.SubtitleStyleKey, 16);
            Add(Device.Styles.BodyStyleKey, 16);
            Add(Device.Styles.CaptionStyleKey, 12);
            Add(Device.Styles.ListItemTextStyleKey, 16);
            Add(Device.Styles.ListItemDetailTextStyleKey, 14);
            return d;
        }
    }

    sealed class AndroidTicker : Ticker
    {
        const int FrameMillis = 16;
        bool _enabled;
        readonly Handler _handler = new Handler(Looper.MainLooper);

        protected override void EnableTimer()
        {
            if (_enabled) return;
            _enabled = true;
            _handler.PostDelayed(Frame, FrameMillis);
        }

        protected override void DisableTimer() => _enabled = false;

        void Frame()
        {
            if (!_enabled) return;
            SendSignals(-1);
            if (_enabled) _handler.PostDelayed(Frame, FrameMillis);
        }
    }

    /// <summary>Xamarin.Forms' hooks into the device: the main looper, timers, text sizes, files, URIs.</summary>
    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        static readonly Handler Main = new Handler(Looper.MainLooper);

        public bool IsInvokeRequired => Looper.MyLooper() != Looper.MainLooper;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The theme is always Light in this stub, whereas Xamarin.Forms on Android reads the night
        /// mode from the current configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Main.Post(action);

        public Ticker CreateTicker() => new AndroidTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>Android's text sizes in scaled pixels.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return typeof(Entry).IsAssignableFrom(targetElementType) || typeof(Editor).IsAssignableFrom(targetElementType) ? 18 : 14;
            }
        }

        /// <summary>
        /// Every name gives Color.Default here, whereas Xamarin.Forms on Android resolves its named
        /// platform colors, such as the accent color, from the theme.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(uri, cancellationToken).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) return null;
                var ms = new MemoryStream();
                await response.Content.CopyToAsync(ms).ConfigureAwait(false);
                ms.Position = 0;
                return ms;
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage(Phone.FilesDir);

        public void OpenUriAction(Uri uri)
        {
            Forms.Context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())).AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask));
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var millis = (long)interval.TotalMilliseconds;
            Action tick = null;
            tick = () =>
            {
                if (callback()) Main.PostDelayed(tick, millis);
            };
            Main.PostDelayed(tick, millis);
        }

        public void QuitApplication() => (Forms.Context as global::Android.App.Activity)?.Finish();

        /// <summary>A size for a view without a native control: its text laid out in lines of the available width.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // The size is estimated from the character count and font size, whereas Xamarin.Forms
            // measures the element's native view. For example, 20 characters at font size 14 give
            // 154 wide, and a 100-wide constraint turns that into 2 lines, 39.2 high.
            var text = Screen.TextOf(view) ?? "";
            var fontSize = (view as Label)?.FontSize ?? (view as Button)?.FontSize ?? (view as Entry)?.FontSize ?? 14;
            var charWidth = fontSize * 0.55;
            var width = Math.Max(view is Switch || view is CheckBox ? 48 : 0, text.Length * charWidth + (view is Button || view is Entry ? 32 : 0));
            var lines = 1.0;
            if (!double.IsInfinity(widthConstraint) && widthConstraint > 0 && width > widthConstraint)
            {
                lines = Math.Ceiling(width / widthConstraint);
                width = widthConstraint;
            }
            var height = Math.Max(fontSize * 1.4 * lines, view is Button || view is Entry || view is Picker ? 48 : 0);
            return new SizeRequest(new Size(width, height));
        }
    }

    /// <summary>The app's private files folder.</summary>
    sealed class AppStorage : IIsolatedStorageFile
    {
        readonly string _root;

        public AppStorage(string root)
        {
            _root = root;
        }

        string P(string path) => Path.Combine(_root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(P(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(P(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(P(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(P(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(P(path), mode, access));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(P(path), mode, access, share));
    }
}
