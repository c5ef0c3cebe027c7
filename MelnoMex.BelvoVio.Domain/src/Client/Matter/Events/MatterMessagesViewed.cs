/*
 * Defines MatterMessagesViewed as a MatterMessageEvent subtype keyed by tenant rather than by a
 * message key.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterMessagesViewed : MatterMessageEvent
    {
        public MatterMessagesViewed()
        {
        }

        /// <summary>
        /// Appends false as the fourth base argument, as MatterMessageViewed does.
        /// </summary>
        public MatterMessagesViewed(string tenant, string fileNumber, string userName)
            : base(tenant, fileNumber, userName, false)
        {
        }
    }
}
