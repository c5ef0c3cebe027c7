/*
 * Defines an event type that derives from MatterDatesViewed and adds no members, so it carries
 * only what that base class holds.
 */
using MelnoMex.Common.Client.Reactions.Interfaces;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterDateCollectionViewed : MatterDatesViewed
    {
        public MatterDateCollectionViewed()
        {
        }

        /// <summary>
        /// Passes tenant, file number and user name unchanged to the base constructor.
        /// </summary>
        public MatterDateCollectionViewed(string tenant, string fileNumber, string userName)
            : base(tenant, fileNumber, userName)
        {
        }
    }
}
