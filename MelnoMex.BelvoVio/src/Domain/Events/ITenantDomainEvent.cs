using System;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain.Data.Commands;

namespace MelnoMex.BelvoVio.Domain.Events
{
    /// <summary>
    /// A domain event that belongs to one tenant, with its own id and time.
    /// </summary>
    public interface ITenantDomainEvent : IEvent, IRequireTenantContext
    {
        Guid Id { get; }

        DateTime Timestamp { get; }
    }
}
