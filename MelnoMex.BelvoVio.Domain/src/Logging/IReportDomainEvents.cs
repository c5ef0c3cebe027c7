/*
 * A disposable resource manager that exposes error log messages and tenant domain events as
 * subjects callers can observe or push into.
 */
using System;
using System.Reactive.Subjects;
using MelnoMex.Interfaces.Client;
using MelnoMex.Interfaces.Client.Logging;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Logging
{
    public interface IReportDomainEvents : IManageResources, IDisposable
    {
        ISubject<LogMessage<Exception>> Errors { get; }
        ISubject<ITenantDomainEvent> Output { get; }
    }
}
