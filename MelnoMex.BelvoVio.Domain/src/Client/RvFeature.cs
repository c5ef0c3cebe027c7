/*
 * Base for client features. It republishes accepted domain changes on Output, reports errors on
 * Errors, and keeps a busy flag on IsWorking while observable work runs. Subclasses call LogChange
 * to record a change, which reaches Output only after the change-tracking base accepts it. They
 * wrap service calls in DoWork so the flag is raised before the call and lowered when it ends.
 * Resources registered through OnDispose are released together by Dispose.
 */
namespace MelnoMex.BelvoVio.Domain.Client
{
    using System;
using System.Reactive;
using System.Reactive.Subjects;
using MelnoMex.Interfaces.Client;
using MelnoMex.Interfaces.Client.Logging;
using MelnoMex.BelvoVio.Client;
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Data.Querys;
using MelnoMex.BelvoVio.Domain.Events;
using System.Collections.Generic;
using MelnoMex.BelvoVio.Domain.Logging;    
    using MelnoMex.BelvoVio.Client.App;
    using MelnoMex.Core.Interfaces.Logging;

public class RvFeature : RvChangeTrackingEntity, IReportDomainStatus, IReportDomainEvents, IManageResources, IDisposable, IReportWorkingStatus
    {
        private readonly List<IDisposable> _resources = new List<IDisposable>();

        public ISubject<ITenantDomainEvent> Output { get; private set; }
        public ISubject<LogMessage<Exception>> Errors { get; private set; }
        public ISubject<bool> IsWorking { get; private set; }

		public RvFeature()
		{
            // A ReplaySubject with a buffer of one, so a late subscriber immediately receives the
            // most recent event. Errors behaves the same way, and IsWorking starts at false.
            Output = new ReplaySubject<ITenantDomainEvent>(1);
            Errors = new ReplaySubject<LogMessage<Exception>>(1);
            IsWorking = new BehaviorSubject<bool>(false);
		}

        /// <summary>
        /// IsWorking is a single boolean, not a count, so when two pieces of work overlap,
        /// whichever finishes first sets it back to false.
        /// </summary>
        public void OnWorkStarted()
        {
            IsWorking.OnNext(true);
        }

        public void OnWorkCompleted()
        {
            IsWorking.OnNext(false);
        }

        public IObservable<T> DoWork<T>(Func<IObservable<T>> work)
        {
            try
            {
                // The flag is raised when DoWork is called, not when the returned observable is
                // subscribed, and FinallyR lowers it afterwards. The catch handles a factory that
                // throws before returning an observable.
                OnWorkStarted();
                return work().FinallyR(OnWorkCompleted);
            }
            catch (Exception)
            {
                OnWorkCompleted();
                throw;
            }
        }

        public IObservable<T> DoWork<T>(IObservable<T> work)
        {
            try
            {
                OnWorkStarted();
                return work.FinallyR(OnWorkCompleted);
            }
            catch (Exception)
            {
                OnWorkCompleted();
                throw;
            }
        }

        public void OnError(Exception error)
        {
            Errors.OnNext(new LogMessage<Exception>
                              {
                                  Level = LogLevel.Error,
                                  Message = error,
								  Reporter = "Remote"
                              });
        }
        protected override bool LogChange(ITenantDomainEvent change, int? index = null)
        {
            if (!base.LogChange(change, index))
            {
                return false;
            }
            Output.OnNext(change);
            return true;
        }

        public void UnApply(ITenantDomainEvent @event)
        { }

        public void Apply(ITenantDomainEvent @event)
        { }

        public void Dispose()
        {
            _resources.DisposeAll();
        }

        public void OnDispose(IDisposable obj)
        {
            _resources.Add(obj);    
        }
    }
}
