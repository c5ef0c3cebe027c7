using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client
{
    /// <summary>
    /// An aggregate of one tenant, addressed by EId, whose state is rebuilt by handing each event
    /// to ApplyChange; the changes it makes are logged through LogChange.
    /// </summary>
    public abstract class RvAggregateRoot : RvChangeTrackingEntity
    {
        public string EId { get; set; }

        public string Tenant { get; set; }

        /// <summary>
        /// Applies one event to the state. Event types an aggregate does not handle are ignored.
        /// </summary>
        public abstract void ApplyChange(ITenantDomainEvent @event);
    }
}
