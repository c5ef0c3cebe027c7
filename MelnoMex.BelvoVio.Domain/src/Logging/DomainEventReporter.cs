/*
 * Holds the Output and Errors subjects for tenant domain events. It also keeps a list of
 * disposables registered through OnDispose, which Dispose releases together.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using MelnoMex.Interfaces.Client;
using MelnoMex.Interfaces.Client.Logging;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Logging
{
    public class DomainEventReporter : IReportDomainEvents, IManageResources
    {
        public ISubject<ITenantDomainEvent> Output
        {
            get;
            private set;
        }

        public ISubject<LogMessage<Exception>> Errors
        {
            get;
            private set;
        }

        public List<IDisposable> _resources = new List<IDisposable>();

        public DomainEventReporter()
        {
            // ReplaySubject with buffer 1 gives each late subscriber the latest event or error.
            Output = new ReplaySubject<ITenantDomainEvent>(1);
            Errors = new ReplaySubject<LogMessage<Exception>>(1);
        }

        public void Dispose()
        {
            _resources.DisposeAll();
        }

        /// <summary>
        /// Registered objects are disposed when this reporter is disposed.
        /// </summary>
        public void OnDispose(IDisposable obj)
        {
            _resources.Add(obj);
        }
    }
}
