/*
 * Defines the kinds of entity change and a tenant-scoped event that carries a sequence of entity
 * changes.
 */
using MelnoMex.BelvoVio.Domain.Data.Commands;
using MelnoMex.BelvoVio.Domain.Events;
using System;
using System.Collections.Generic;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// With no explicit values these are 0, 1 and 2, so reordering them changes their numbers.
    /// </summary>
    public enum EntityChangeType
    {
        Added,
        Deleted,
        Updated
    }

    public interface IModelUpdatedEvent : ITenantDomainEvent, IRequireTenantContext 
    {
        IEnumerable<EntityChange> Changes { get; }

        /// <summary>
        /// Returns an IModelUpdatedEvent, so calls can be chained, one property name and value per
        /// call.
        /// </summary>
        IModelUpdatedEvent Updated(String property, Object value);
    }
}
