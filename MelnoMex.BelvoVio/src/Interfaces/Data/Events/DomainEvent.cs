using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Events
{
    /// <summary>
    /// A domain event of this part; registering it (RegisterEvents) makes every event of this
    /// assembly known to the client's event factory.
    /// </summary>
    public abstract class DomainEvent : TenantDomainEvent, IDomainEvent
    {
    }
}
