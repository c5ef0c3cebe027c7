/*
 * Defines MatterDatesViewed as a MatterUserDomainEvent subtype with no members of its own, and
 * MatterDateCollectionViewed derives from it.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterDatesViewed : MatterUserDomainEvent
    {
        public MatterDatesViewed()
        {
        }

        /// <summary>
        /// Forwards all three values to MatterUserDomainEvent in the same order.
        /// </summary>
        public MatterDatesViewed(string tenant, string fileNumber, string userName)
            : base(tenant, fileNumber, userName)
        {
        }
    }
}
