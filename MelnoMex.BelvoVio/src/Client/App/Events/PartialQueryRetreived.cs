using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Events
{
    /// <summary>
    /// One page of an answer arrived; more can be asked for: the records it held.
    /// </summary>
    public class PartialQueryRetreived<T> : TenantDomainEvent
    {
        public T[] Records { get; private set; }

        public PartialQueryRetreived()
        {
        }

        public PartialQueryRetreived(T[] records)
        {
            Records = records;
        }
    }
}
