/*
 * Errors and Information are plain Subjects, so a message reaches only subscribers present when it
 * is sent and nothing is buffered. Disposal runs once: it disposes the resources handed to
 * OnDispose, then completes both streams.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using MelnoMex.Core.Interfaces.Logging;
using MelnoMex.Interfaces.Client;
using MelnoMex.Interfaces.Client.Logging;

namespace MelnoMex.Common.Client.Logging
{
    /// <summary>
    /// Base (or helper) for anything that reports status. Errors go out on Errors and also on
    /// ReportsStatusLogging.Errors, where the error logger hands them to the error channels;
    /// information, warnings and verbose messages go out on Information.
    /// </summary>
    public class ReportsStatus : IReportStatus, IManageResources, IDisposable
    {
        private readonly Subject<LogMessage<Exception>> _errors = new Subject<LogMessage<Exception>>();
        private readonly Subject<LogMessage<string>> _information = new Subject<LogMessage<string>>();
        private readonly List<IDisposable> _resources = new List<IDisposable>();
        private string _reporterName;
        private bool _isDisposed;

        public ReportsStatus()
        {
        }

        public ReportsStatus(string reporterName)
        {
            _reporterName = reporterName;
        }

        /// <summary>
        /// With no name given, a derived class called Foo reports as "Foo"; derived classes may
        /// also override this.
        /// </summary>
        public virtual string ReporterName => _reporterName ?? GetType().Name;

        public IObservable<LogMessage<Exception>> Errors => _errors;

        public IObservable<LogMessage<string>> Information => _information;

        public virtual void OnError(Exception exception)
        {
            // Every error overload, and TryCatch, ends here, so an override of this method also
            // sees errors built from strings.
            var msg = new LogMessage<Exception> { Level = LogLevel.Error, Message = exception, Reporter = ReporterName };
            _errors.OnNext(msg);
            ReportsStatusLogging.Publish(msg);
        }

        public void OnError(string exceptionMessage, params object[] args)
        {
            // The message is wrapped in a plain Exception; with no args it is used as given, so
            // braces in it are left alone.
            OnError(new Exception(Format(exceptionMessage, args)));
        }

        public void OnError(Exception innerException, string exceptionMessage, params object[] args)
        {
            OnError(new Exception(Format(exceptionMessage, args), innerException));
        }

        public void OnInformation(string info, params object[] args)
        {
            Send(LogLevel.Info, info, args);
        }

        public void OnWarning(string info, params object[] args)
        {
            Send(LogLevel.Warning, info, args);
        }

        public void OnVerbose(string info, params object[] args)
        {
            Send(LogLevel.Verbose, info, args);
        }

        /// <summary>
        /// Runs the action; if it throws, the error is reported here and the caller carries on.
        /// </summary>
        public void TryCatch(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                OnError(e);
            }
        }

        protected void Send(LogLevel level, string info, object[] args)
        {
            _information.OnNext(new LogMessage<string> { Level = level, Message = Format(info, args), Reporter = ReporterName });
        }

        private static string Format(string message, object[] args)
        {
            // With args, string.Format applies: ("{0} of {1}", 3, 5) gives "3 of 5". A placeholder
            // beyond the args throws FormatException, and a null message with args throws
            // ArgumentNullException.
            return args == null || args.Length == 0 ? message : string.Format(message, args);
        }

        public void OnDispose(IDisposable me)
        {
            // Resources are disposed in the order they were added when this object is disposed.
            _resources.Add(me);
        }

        public virtual void Dispose()
        {
            // The flag makes repeat calls do nothing. After disposal the Subjects are completed,
            // so later reports reach no Errors or Information subscriber, although errors still go
            // to ReportsStatusLogging.Publish.
            if (_isDisposed) return;
            _isDisposed = true;

            _resources.ForEach(r => r.Dispose());
            _resources.Clear();
            _errors.OnCompleted();
            _information.OnCompleted();
        }
    }
}
