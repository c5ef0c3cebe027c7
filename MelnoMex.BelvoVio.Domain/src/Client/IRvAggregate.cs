using System.Collections.Generic;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Client
{
    /// <summary>
    /// An aggregate that can be rebuilt from its history and hands back the changes not yet
    /// sent (each stamped with its tenant).
    /// </summary>
    public interface IRvAggregate
    {
        string EId { get; set; }

        string Tenant { get; set; }

        IEnumerable<ITenantDomainEvent> GetUncommittedChanges();

        void LoadFromHistory(IEnumerable<ITenantDomainEvent> history);

        void MarkChangesAsCommitted(IEnumerable<ITenantDomainEvent> changes);
    }
}
