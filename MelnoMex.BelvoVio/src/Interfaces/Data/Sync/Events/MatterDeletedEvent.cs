
/*
 * Event marking a matter's deletion, mirroring the creation event's constructors over the same
 * matter domain event base.
 */
namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class MatterDeletedEvent : Domain.Events.MatterDomainEvent
    {

        public MatterDeletedEvent()
        {

        }

        public MatterDeletedEvent(string tenant, string fileNumber) : base(tenant, fileNumber)
        {
            
        }

        public MatterDeletedEvent(string fileNumber) : base(fileNumber)
        {
            // Set again after the base call, so the event carries exactly the passed file number.
            FileNumber = fileNumber;
        }

    }
}
