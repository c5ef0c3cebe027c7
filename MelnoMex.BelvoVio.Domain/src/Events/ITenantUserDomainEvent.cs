/*
 * A domain event that needs both user and tenant context and carries a timestamp.
 */
using System;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain.Data.Commands;

namespace MelnoMex.BelvoVio.Domain.Events
{
    public interface ITenantUserDomainEvent : IDomainEvent, IEvent, IRequireUserContext, IRequireTenantContext
    {
        DateTime Timestamp { get; }
    }
}
