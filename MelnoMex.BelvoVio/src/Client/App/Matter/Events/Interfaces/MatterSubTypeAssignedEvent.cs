/*
 * An event carrying one matter's sub-type, keyed by file number through MatterDomainEvent. The
 * empty constructor leaves SubType null.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces
{
    /// <summary>
    /// Sets the matter's sub-type.
    /// </summary>
    public class MatterSubTypeAssignedEvent : MatterDomainEvent
    {
        public string SubType { get; private set; }

        public MatterSubTypeAssignedEvent()
        {
        }

        public MatterSubTypeAssignedEvent(string fileNumber, string subType)
            : base(fileNumber)
        {
            SubType = subType;
        }
    }
}
