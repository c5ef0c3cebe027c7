/*
 * Event carrying a file number and message id, both handed unchanged to the matter-message base
 * event.
 */
using MelnoMex.BelvoVio.Domain.Client.Matter.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
    public class PendingMessageDeletedEvent : MatterMessageEvent
    {
        public PendingMessageDeletedEvent()
        {
        }

        /// <summary>
        /// Adds no state of its own; both values go straight to the base constructor.
        /// </summary>
        public PendingMessageDeletedEvent(string fileNumber, string messageId)
            : base(fileNumber, messageId)
        {
        }
    }
}
