using System;
using System.Collections.Generic;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// Base for matter events that carry field changes; Updated adds one change and returns the
    /// event so calls chain.
    /// </summary>
    public class MatterModelUpdatedEvent : MatterDomainEvent, IModelUpdatedEvent
    {
        public List<EntityChange> Changes { get; private set; }

        IEnumerable<EntityChange> IModelUpdatedEvent.Changes
        {
            get { return Changes; }
        }

        public MatterModelUpdatedEvent()
        {
            Changes = new List<EntityChange>();
        }

        public MatterModelUpdatedEvent(string fileNumber)
            : base(fileNumber)
        {
            Changes = new List<EntityChange>();
        }

        public IModelUpdatedEvent Updated(String property, Object value)
        {
            Changes.Add(new EntityChange(EntityChangeType.Updated, property, value));
            return this;
        }
    }
}
