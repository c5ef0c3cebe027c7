using System.Reactive.Concurrency;

namespace MelnoMex.BelvoVio.Domain
{
    /// <summary>
    /// The app's two schedulers: UIScheduler runs work on the screen's thread, BackgroundScheduler
    /// off it. The platform sets both at start-up; until then work runs at once on the calling
    /// thread (UI) or on the task pool (background), so nothing read early finds them unset.
    /// </summary>
    public static class RxRvApp
    {
        public static IScheduler UIScheduler { get; set; } = ImmediateScheduler.Instance;

        /// <summary>
        /// Must be multi-threaded: callers block on work they schedule here.
        /// </summary>
        public static IScheduler BackgroundScheduler { get; set; } = TaskPoolScheduler.Default;
    }
}
