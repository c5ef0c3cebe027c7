/*
 * Tenant-scoped update event that collects property changes: each Updated call appends an Updated
 * entry and returns the event, and Changes exposes the same list, so a property updated twice
 * appears twice.
 */
using MelnoMex.BelvoVio.Domain.Events;
using System.Collections.Generic;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class TenantUpdatedEvent : TenantDomainEvent, IModelUpdatedEvent
    {
        protected readonly List<EntityChange> _changes = new List<EntityChange>();

        public IEnumerable<EntityChange> Changes
        {
            get { return _changes; }
        }

        public TenantUpdatedEvent() : base(null)
        {
        }
        public TenantUpdatedEvent(string tenant)
            : base(tenant)
        {
        }

        public IModelUpdatedEvent Updated(string property, object value)
        {
            _changes.Add(new EntityChange(EntityChangeType.Updated, property, value));
            return this;
        }
    }
}
