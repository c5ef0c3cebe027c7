/*
 * Forwards errors to error channels: the constructor subscribes LogError to the app-wide error
 * stream, and each error becomes one report handed to the channels in order until Dispose ends the
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoMex.Interfaces.Client.Logging;

namespace MelnoMex.Common.Client.Logging
{
    /// <summary>
    /// Sends every error reported anywhere in the app (ReportsStatusLogging.Errors) to each
    /// registered error channel. A channel that throws does not stop the others.
    /// </summary>
    public class ReporterErrorLogger : IDisposable
    {
        private readonly IErrorChannel[] _channels;
        private readonly IDisposable _subscription;

        public ReporterErrorLogger(IEnumerable<IErrorChannel> channels)
        {
            // The channel list is fixed here, so channels registered later are not used.
            _channels = channels.ToArray();
            _subscription = ReportsStatusLogging.Errors.Subscribe(LogError);
        }

        public void LogError(LogMessage<Exception> error)
        {
            // One report is shared by every channel and keeps the error's own time, not the send
            // time.
            var report = new ErrorReport(error.Message, error.Reporter) { Timestamp = error.Timestamp };

            foreach (var channel in _channels)
            {
                try
                {
                    channel.Send(report);
                }
                catch (Exception e)
                {
                    // A channel failure goes only to debug output, not back into Errors, which
                    // this logger itself listens to.
                    System.Diagnostics.Debug.WriteLine("Error channel {0} failed: {1}", channel.GetType().Name, e.Message);
                }
            }
        }

        public void Dispose()
        {
            _subscription.Dispose();
        }
    }
}
