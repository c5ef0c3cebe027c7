/*
 * Defines an event type that derives from MatterMessagesViewed and adds no members, so it reuses
 * that class's constructor chain.
 */
using MelnoMex.Common.Client.Reactions.Interfaces;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterMessageCollectionViewed : MatterMessagesViewed
    {
        public MatterMessageCollectionViewed()
        {
        }

        /// <summary>
        /// Forwards to MatterMessagesViewed, which in turn appends false before calling
        /// MatterMessageEvent.
        /// </summary>
        public MatterMessageCollectionViewed(string tenant, string fileNumber, string userName)
            : base(tenant, fileNumber, userName)
        {
        }
    }
}
