/*
 * Domain event for a deleted matter message, identified by the file number and message key passed
 * to its base event.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterMessageDeletedEvent : MatterMessageEvent
    {
        public MatterMessageDeletedEvent()
        {
        }

        public MatterMessageDeletedEvent(string fileNumber, string messageKey) : base(fileNumber, messageKey)
        {
        }
    }
}
