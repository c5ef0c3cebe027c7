using System.Reactive.Concurrency;

namespace MelnoMex.Common.Client.Reactive
{
    /// <summary>
    /// The schedulers the app's reactions run on.
    /// </summary>
    public static class RrSchedulers
    {
        /// <summary>
        /// Multi-threaded: work scheduled here never waits for other work.
        /// </summary>
        public static IScheduler TaskPool => TaskPoolScheduler.Default;

        public static IScheduler Immediate => ImmediateScheduler.Instance;

        public static IScheduler CurrentThread => CurrentThreadScheduler.Instance;
    }
}
