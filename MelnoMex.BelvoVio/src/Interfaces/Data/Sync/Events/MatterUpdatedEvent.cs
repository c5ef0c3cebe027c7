/*
 * Matter-level update event keyed by file number, which the constructor hands to the base and then
 * assigns again.
 */
namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class MatterUpdatedEvent: MatterModelUpdatedEvent
    {
        public MatterUpdatedEvent()
        {
        }

        public MatterUpdatedEvent(string fileNumber)
            :base(fileNumber)
        {
            FileNumber = fileNumber;
        }
    }
}
