/*
 * Defines a single-message event on MatterMessageEvent whose constructor takes a message key
 * instead of a tenant.
 */
using MelnoMex.Common.Client.Reactions.Interfaces;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterMessageViewed : MatterMessageEvent
    {
        public MatterMessageViewed()
        {
        }

        /// <summary>
        /// No tenant is passed; file number, user name and message key go to the base in order,
        /// with false appended.
        /// </summary>
        public MatterMessageViewed(string fileNumber, string userName, string messageKey)
            : base(fileNumber, userName, messageKey, false)
        {
        }
    }
}
