using System;
using System.Reactive.Subjects;
using MelnoMex.Interfaces.Client.Logging;

namespace MelnoMex.Common.Client.Logging
{
    /// <summary>
    /// The app-wide log: Log reports errors that belong to no one object, and Errors carries the
    /// errors of every ReportsStatus in the process.
    /// </summary>
    public static class ReportsStatusLogging
    {
        private static readonly Subject<LogMessage<Exception>> _errors = new Subject<LogMessage<Exception>>();

        public static ReportsStatus Log { get; } = new ReportsStatus("App");

        public static IObservable<LogMessage<Exception>> Errors => _errors;

        internal static void Publish(LogMessage<Exception> error)
        {
            _errors.OnNext(error);
        }
    }
}
