// Stand-in for Mono.Android: android.os. Looper is a real single-thread message loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
    }

    public static class Build
    {
        public const string Manufacturer = "Generic";
        public const string Model = "Android text device";

        public static class VERSION
        {
            /// <summary>
            /// This is always P here; on Android it is the running device's API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
            public const string Release = "9";
        }
    }

    /// <summary>
    /// Key/value extras. Missing numbers read as 0 (or the default given), missing strings as null.
    /// </summary>
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle() { }

        public Bundle(Bundle other)
        {
            foreach (var kv in other._values) _values[kv.Key] = kv.Value;
        }

        public bool IsEmpty => _values.Count == 0;
        public int Size() => _values.Count;
        public ICollection<string> KeySet() => _values.Keys;
        public bool ContainsKey(string key) => _values.ContainsKey(key);
        public object Get(string key) => _values.TryGetValue(key, out var v) ? v : null;
        public void Remove(string key) => _values.Remove(key);

        public void PutString(string key, string value) => _values[key] = value;
        public void PutInt(string key, int value) => _values[key] = value;
        public void PutLong(string key, long value) => _values[key] = value;
        public void PutBoolean(string key, bool value) => _values[key] = value;
        public void PutStringArray(string key, string[] value) => _values[key] = value;
        internal void Put(string key, object value) => _values[key] = value;

        public string GetString(string key) => Get(key) as string;
        public string GetString(string key, string defaultValue) => Get(key) as string ?? defaultValue;
        public int GetInt(string key) => GetInt(key, 0);
        public int GetInt(string key, int defaultValue) => Get(key) is int i ? i : defaultValue;
        public long GetLong(string key) => Get(key) is long l ? l : 0;
        public bool GetBoolean(string key) => Get(key) is bool b && b;
        public string[] GetStringArray(string key) => Get(key) as string[];

        public override string ToString()
        {
            return "Bundle[{" + string.Join(", ", _values.Select(kv => kv.Key + "=" + Format(kv.Value))) + "}]";
        }

        internal static string Format(object value)
        {
            return value is string[] a ? "[" + string.Join(", ", a) + "]" : Convert.ToString(value);
        }
    }

    /// <summary>
    /// A thread's message loop. The main looper runs on its own thread ("main"), started on first use.
    /// </summary>
    public sealed class Looper : Java.Lang.Object
    {
        static readonly object MainGate = new object();
        static Looper _main;
        [ThreadStatic] static Looper _mine;

        readonly object _gate = new object();
        readonly List<(long Due, long Seq, Action Action)> _queue = new List<(long, long, Action)>();
        readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();
        long _seq;
        bool _quit;
        bool _busy;

        public Java.Lang.Thread Thread { get; private set; }

        /// <summary>Messages run so far; a settled screen is one where this stops moving.</summary>
        public long Processed { get; private set; }

        /// <summary>Called with anything a message throws; it decides whether the process goes on.</summary>
        public static Action<Exception> UncaughtException { get; set; }

        public static Looper MainLooper
        {
            get
            {
                lock (MainGate)
                {
                    if (_main == null)
                    {
                        var started = new ManualResetEventSlim();
                        var t = new System.Threading.Thread(() =>
                        {
                            Prepare();
                            _main = _mine;
                            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(_mine));
                            started.Set();
                            Loop();
                        }) { Name = "main", IsBackground = true };
                        t.Start();
                        started.Wait();
                    }
                    return _main;
                }
            }
        }

        public static void Prepare()
        {
            if (_mine != null) throw new InvalidOperationException("Only one Looper may be created per thread");
            _mine = new Looper { Thread = Java.Lang.Thread.CurrentThread() };
        }

        public static Looper MyLooper() => _mine;

        public static void Loop()
        {
            var me = _mine ?? throw new InvalidOperationException("No Looper; Looper.prepare() wasn't called on this thread.");
            while (true)
            {
                Action next;
                lock (me._gate)
                {
                    while (true)
                    {
                        if (me._quit) return;
                        var now = me._clock.ElapsedMilliseconds;
                        if (me._queue.Count > 0 && me._queue[0].Due <= now)
                        {
                            next = me._queue[0].Action;
                            me._queue.RemoveAt(0);
                            me._busy = true;
                            break;
                        }
                        me._busy = false;
                        Monitor.PulseAll(me._gate);
                        var wait = me._queue.Count > 0 ? (int)Math.Max(1, me._queue[0].Due - now) : Timeout.Infinite;
                        Monitor.Wait(me._gate, wait);
                    }
                }
                try
                {
                    next();
                }
                catch (Exception ex)
                {
                    if (UncaughtException == null) throw;
                    UncaughtException(ex);
                }
                finally
                {
                    lock (me._gate) me.Processed++;
                }
            }
        }

        /// <summary>
        /// The main looper can be quit here; Android refuses with an IllegalStateException.
        /// </summary>
        public void Quit()
        {
            lock (_gate)
            {
                _quit = true;
                Monitor.PulseAll(_gate);
            }
        }

        /// <summary>True when no message is running and none is due now.</summary>
        public bool IsIdle
        {
            get
            {
                lock (_gate)
                {
                    return !_busy && (_queue.Count == 0 || _queue[0].Due > _clock.ElapsedMilliseconds);
                }
            }
        }

        internal bool Enqueue(Action action, long delayMillis)
        {
            lock (_gate)
            {
                if (_quit) return false;
                var item = (_clock.ElapsedMilliseconds + Math.Max(0, delayMillis), _seq++, action);
                var i = _queue.FindIndex(q => q.Due > item.Item1);
                if (i < 0) _queue.Add(item); else _queue.Insert(i, item);
                Monitor.PulseAll(_gate);
                return true;
            }
        }

        internal void Remove(Action action)
        {
            // Delegates with the same method and target count as equal here, so another delegate
            // built from the same method and object is removed too; Android matches only the same
            // Runnable instance.
            lock (_gate) _queue.RemoveAll(q => q.Action == action);
        }
    }

    sealed class LooperSynchronizationContext : SynchronizationContext
    {
        readonly Looper _looper;

        public LooperSynchronizationContext(Looper looper)
        {
            _looper = looper;
        }

        public override void Post(SendOrPostCallback d, object state) => _looper.Enqueue(() => d(state), 0);

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Looper.MyLooper() == _looper) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                _looper.Enqueue(() => { try { d(state); } finally { done.Set(); } }, 0);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }

    public class Handler : Java.Lang.Object
    {
        public Looper Looper { get; }

        public Handler() : this(Looper.MyLooper() ?? throw new InvalidOperationException("Can't create handler inside thread that has not called Looper.prepare()")) { }

        public Handler(Looper looper)
        {
            Looper = looper;
        }

        public bool Post(Action action) => Looper.Enqueue(action, 0);

        public bool PostDelayed(Action action, long delayMillis) => Looper.Enqueue(action, delayMillis);

        public void RemoveCallbacks(Action action) => Looper.Remove(action);
    }
}
