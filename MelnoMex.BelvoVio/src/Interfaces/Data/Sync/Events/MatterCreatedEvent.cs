
/*
 * Event marking a matter's creation, built on the matter domain event with an optional tenant and
 * a file number.
 */
namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class MatterCreatedEvent : Domain.Events.MatterDomainEvent
    {

        public MatterCreatedEvent()
        {

        }

        public MatterCreatedEvent(string tenant, string fileNumber) : base(tenant, fileNumber)
        {
            
        }

        public MatterCreatedEvent(string fileNumber) : base(fileNumber)
        {
            // Assigned after the base constructor runs, so FileNumber ends up as the given value.
            FileNumber = fileNumber;
        }

    }

}
