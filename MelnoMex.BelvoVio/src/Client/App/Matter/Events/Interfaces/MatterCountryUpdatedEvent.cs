using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces
{
    /// <summary>
    /// Field changes to the matter's country. It is a MatterUpdatedEvent, so the same changes are
    /// also offered to the matter itself.
    /// </summary>
    public class MatterCountryUpdatedEvent : MatterUpdatedEvent
    {
        public MatterCountryUpdatedEvent()
        {
        }

        public MatterCountryUpdatedEvent(string fileNumber)
            : base(fileNumber)
        {
        }
    }
}
