using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Events
{
    /// <summary>
    /// The whole answer to a lookup arrived: the records it held.
    /// </summary>
    public class QueryRetreived<T> : TenantDomainEvent
    {
        public T[] Records { get; private set; }

        public QueryRetreived()
        {
        }

        public QueryRetreived(T[] records)
        {
            Records = records;
        }
    }
}
