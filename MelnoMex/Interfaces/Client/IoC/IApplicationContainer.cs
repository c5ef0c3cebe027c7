using System;
using MelnoMex.Interfaces.Client.Logging;

namespace MelnoMex.Interfaces.Client.IoC
{
    /// <summary>
    /// The app's composition root as its parts see it: it reports status, and gathers the
    /// errors HTTP calls met and the messages every part reports.
    /// </summary>
    public interface IApplicationContainer : IReportStatus
    {
        /// <summary>
        /// Errors from HTTP calls; an error with "401" in its message means a token was refused.
        /// </summary>
        IObservable<Exception> GetHttpErrors();

        /// <summary>
        /// Hands every information and error message reported in the app to these actions
        /// until disposed.
        /// </summary>
        IDisposable SubscribeAll(Action<LogMessage<string>> information, Action<LogMessage<Exception>> errors);
    }
}
