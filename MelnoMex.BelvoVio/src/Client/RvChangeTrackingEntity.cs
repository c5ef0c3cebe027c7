/*
 * Base class that queues domain events in Changes while _trackChanges is true, and removes them
 * once they are committed. Subclasses call LogChange to append or insert an event.
 * MarkChangesAsCommitted with no argument clears the queue; with an argument it removes each given
 * event.
 */
using System.Collections.Generic;
using System.Linq;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client
{
    public abstract class RvChangeTrackingEntity
    {
        protected bool _trackChanges = true;
        protected List<ITenantDomainEvent> Changes = new List<ITenantDomainEvent>();

        protected virtual bool LogChange(ITenantDomainEvent change, int? index = null)
        {
            // With tracking off, the event is dropped and false is returned, so callers can tell
            // whether it was recorded.
            if (!_trackChanges)
                return false;

            if (Changes == null)
                Changes = new List<ITenantDomainEvent>();

            // An index outside 0 to Count makes List.Insert throw ArgumentOutOfRangeException.
            if (index == null)
                Changes.Add(change);
            else
                Changes.Insert(index.Value, change);

            return true;
        }

        public virtual void MarkChangesAsCommitted(IEnumerable<ITenantDomainEvent> changes = null)
        {
            if (changes == null)
            {
                Changes.Clear();
                return;
            }

            // The snapshot allows the argument to be Changes itself without changing the list
            // while it is enumerated; each Remove drops only the first equal entry.
            foreach (var change in changes.ToArray())
                Changes.Remove(change);
        }
    }
}
