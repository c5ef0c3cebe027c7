using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces
{
    /// <summary>
    /// Sets the matter's type and the state (jurisdiction) it belongs to.
    /// </summary>
    public class MatterTypeAssignedEvent : MatterDomainEvent
    {
        public string Type { get; private set; }

        public string State { get; private set; }

        public MatterTypeAssignedEvent()
        {
        }

        public MatterTypeAssignedEvent(string fileNumber, string type, string state)
            : base(fileNumber)
        {
            Type = type;
            State = state;
        }
    }
}
