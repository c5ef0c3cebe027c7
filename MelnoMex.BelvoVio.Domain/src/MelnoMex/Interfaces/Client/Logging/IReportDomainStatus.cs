using System;
using System.Reactive.Subjects;
using MelnoMex.BelvoVio.Domain.Client;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.Interfaces.Client.Logging
{
    /// <summary>
    /// A part of the domain that reports what it does: the domain events it raises (Output), the
    /// errors it meets, and (as IReportWorkingStatus) whether it is busy. Framework contract kept
    /// in this part because it carries the domain's ITenantDomainEvent and IReportWorkingStatus.
    /// </summary>
    public interface IReportDomainStatus : IReportWorkingStatus
    {
        ISubject<ITenantDomainEvent> Output { get; }

        ISubject<LogMessage<Exception>> Errors { get; }
    }
}
