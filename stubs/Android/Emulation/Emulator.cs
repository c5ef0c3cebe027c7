// Stand-in device: starts an app's MainLauncher activity on the main looper and plays the screen as text. Commands:
// tap N, hold N, type N text, back, tab N, refresh, wait SECONDS, quit (and help).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms;
using AView = Android.Views.View;

namespace Android.Emulation
{
    public sealed class Emulator
    {
        public const string Help = "commands: tap N | hold N | type N text | back | tab N | refresh | wait SECONDS | quit";

        readonly Screen _screen = new Screen();
        readonly Handler _main = new Handler(Looper.MainLooper);
        long _own;

        /// <summary>How long the app must stay quiet before the screen is drawn, and the most to wait for that.</summary>
        public int QuietMillis { get; set; } = 300;
        public int MaxSettleMillis { get; set; } = 10000;

        /// <summary>How long the main thread may stay blocked before the device reports the app as not responding and closes it.</summary>
        public int NotRespondingMillis { get; set; } = 20000;

        public bool Closed => Phone.Closed;

        /// <summary>Installs the app and starts its [Activity(MainLauncher = true)] activity: OnCreate, OnStart, OnResume.</summary>
        public static Emulator Launch(Assembly app, Bundle extras = null)
        {
            var type = app.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                       ?? throw new InvalidOperationException(app.GetName().Name + " has no [Activity(MainLauncher = true)] activity");
            Phone.Reset();
            Phone.Install(app);
            var intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
            intent.Component = type;
            if (extras != null) intent.PutExtras(extras);
            var device = new Emulator();
            device.OnMain(() =>
            {
                Phone.Launch(type, intent);
                Phone.SendInstanceIdEvent();
            });
            device.Settle();
            return device;
        }

        /// <summary>The app assembly beside this program that has a MainLauncher activity.</summary>
        public static Assembly FindApp(string directory)
        {
            foreach (var file in Directory.GetFiles(directory, "*.dll"))
            {
                Assembly a;
                try { a = Assembly.LoadFrom(file); } catch (BadImageFormatException) { continue; }
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                if (types.Any(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)) return a;
            }
            return null;
        }

        public string Screen() => Phone.Crash != null ? _screen.Render() : OnMain(() => _screen.Render());

        /// <summary>The number the screen gives the first element whose line holds the text; 0 when none does.</summary>
        public int NumberOf(string text)
        {
            return OnMain(() =>
            {
                _screen.Render();
                return _screen.Interactive.FindIndex(l => l.Text.Contains(text)) + 1;
            });
        }

        /// <summary>Runs one command, lets the app settle, and returns what was said and the new screen.</summary>
        public string Send(string command)
        {
            var note = Execute((command ?? "").Trim());
            Settle();
            return (note == null ? "" : note + Environment.NewLine) + Screen();
        }

        /// <summary>Reads commands until quit, end of input or the app closing, printing the screen after each.</summary>
        public void Run(TextReader input, TextWriter output, bool echo)
        {
            output.Write(Screen());
            output.Flush();
            while (!Closed)
            {
                if (!echo) { output.Write("> "); output.Flush(); }
                var line = input.ReadLine();
                if (line == null) break;
                if (echo) output.WriteLine("> " + line);
                if (line.Trim() == "quit")
                {
                    Quit();
                    break;
                }
                output.Write(Send(line));
                output.Flush();
            }
        }

        /// <summary>The user leaves: the activity pauses and stops, as when the app goes to the background.</summary>
        public void Quit()
        {
            OnMain(() =>
            {
                // No instance state is saved on the way out. Android calls OnSaveInstanceState
                // around OnStop when an app goes to the background.
                if (Phone.Top is Activity a && !a.IsFinishing)
                {
                    if (a.Resumed) a.SendPause();
                    if (a.Started) a.SendStop();
                }
            });
            Settle();
        }

        string Execute(string command)
        {
            var parts = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            int n = 0;
            var hasN = parts.Length > 1 && int.TryParse(parts[1], out n);
            switch (parts[0])
            {
                case "tap":
                case "hold":
                case "type":
                    if (!hasN) return "usage: " + parts[0] + " N" + (parts[0] == "type" ? " text" : "");
                    AView held = null;
                    var note = OnMain(() =>
                    {
                        _screen.Render();
                        var all = _screen.Interactive;
                        if (n < 1 || n > all.Count) return "there is no element " + n;
                        var line = all[n - 1];
                        if (!line.Enabled) return n + " is disabled";
                        if (parts[0] == "type")
                        {
                            if (line.Type == null) return "you can't type into " + n;
                            line.Type(parts.Length > 2 ? parts[2] : "");
                        }
                        else if (parts[0] == "hold")
                        {
                            if (line.Touched == null) return n + " does nothing on a long press";
                            held = line.Touched;
                            Android.Emulation.Screen.Touch(held, Views.MotionEventActions.Down);
                        }
                        else
                        {
                            if (line.Tap == null) return "nothing happens when " + n + " is tapped";
                            line.Tap();
                        }
                        return null;
                    });
                    if (held != null)
                    {
                        // A long press is a down touch, a sleep just past the long-press timeout
                        // on this thread, then an up touch on the main thread. Android instead
                        // sends a stream of touch events with real timing.
                        Thread.Sleep(Views.GestureDetector.LongPressTimeout + 100);
                        OnMain(() => Android.Emulation.Screen.Touch(held, Views.MotionEventActions.Up));
                    }
                    return note;
                case "back":
                    OnMain(Phone.Back);
                    return null;
                case "tab":
                    if (!hasN) return "usage: tab N";
                    return OnMain(() =>
                    {
                        _screen.Render();
                        var tabs = _screen.Tabs;
                        if (tabs == null) return "this page has no tabs";
                        if (n < 1 || n > tabs.Children.Count) return "there is no tab " + n;
                        tabs.CurrentPage = tabs.Children[n - 1];
                        return null;
                    });
                case "refresh":
                    return OnMain(Refresh);
                case "wait":
                    if (parts.Length < 2 || !double.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var seconds)) return "usage: wait SECONDS";
                    Thread.Sleep(TimeSpan.FromSeconds(seconds));
                    return null;
                case "help":
                    return Help;
                default:
                    return "unknown command \"" + parts[0] + "\"; " + Help;
            }
        }

        /// <summary>Pulls down the first list on the page that can be refreshed.</summary>
        static string Refresh()
        {
            var page = Android.Emulation.Screen.DisplayedPages().LastOrDefault();
            if (page == null) return "nothing to refresh";
            foreach (var e in new[] { (Element)page }.Concat(page.Descendants()))
            {
                if (e is ListView lv && lv.IsVisible && lv.IsPullToRefreshEnabled && lv.RefreshAllowed)
                {
                    lv.SetValueFromRenderer(ListView.IsRefreshingProperty, true);
                    lv.SendRefreshing();
                    return null;
                }
                if (e is RefreshView rv && rv.IsVisible && rv.IsEnabled)
                {
                    rv.IsRefreshing = true;
                    return null;
                }
            }
            return "nothing on this page can be refreshed";
        }

        T OnMain<T>(Func<T> work)
        {
            if (Looper.MyLooper() == Looper.MainLooper) return work();
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Interlocked.Increment(ref _own);
                _main.Post(() =>
                {
                    try { result = work(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                // Android shows its "isn't responding" dialog after about five seconds of
                // unanswered input and lets the user wait or close. This device waits
                // NotRespondingMillis and then always closes the app.
                if (!done.Wait(NotRespondingMillis))
                {
                    Phone.NotResponding(NotRespondingMillis);
                    return default;
                }
            }
            if (error != null) Looper.UncaughtException?.Invoke(error);
            return result;
        }

        void OnMain(Action work) => OnMain(() => { work(); return 0; });

        /// <summary>Waits until the main looper has run nothing but this device's own work for QuietMillis.</summary>
        public void Settle()
        {
            var looper = Looper.MainLooper;
            var clock = System.Diagnostics.Stopwatch.StartNew();
            var quietSince = 0L;
            var last = -1L;
            while (clock.ElapsedMilliseconds < MaxSettleMillis && !Closed)
            {
                OnMain(_screen.Sync);
                var others = looper.Processed - Interlocked.Read(ref _own);
                if (others != last || !looper.IsIdle || _screen.Busy)
                {
                    last = others;
                    quietSince = clock.ElapsedMilliseconds;
                }
                else if (clock.ElapsedMilliseconds - quietSince >= QuietMillis) return;
                Thread.Sleep(20);
            }
        }
    }
}
