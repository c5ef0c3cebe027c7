using System;

namespace MelnoMex.Interfaces.Client.Logging
{
    /// <summary>
    /// Something that reports its errors and information as streams of log messages, each tagged
    /// with ReporterName.
    /// </summary>
    public interface IReportStatus
    {
        string ReporterName { get; }
        IObservable<LogMessage<Exception>> Errors { get; }
        IObservable<LogMessage<string>> Information { get; }

        void OnError(Exception exception);
        void OnError(string exceptionMessage, params object[] args);
        void OnError(Exception innerException, string exceptionMessage, params object[] args);
        void OnInformation(string info, params object[] args);
        void OnWarning(string info, params object[] args);
        void OnVerbose(string info, params object[] args);
    }
}
