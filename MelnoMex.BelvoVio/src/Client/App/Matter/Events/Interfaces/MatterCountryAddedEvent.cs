/*
 * An event carrying one matter's country, keyed by file number through MatterDomainEvent. The
 * empty constructor leaves Country null.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces
{
    /// <summary>
    /// Sets the matter's country.
    /// </summary>
    public class MatterCountryAddedEvent : MatterDomainEvent
    {
        public string Country { get; private set; }

        public MatterCountryAddedEvent()
        {
        }

        public MatterCountryAddedEvent(string fileNumber, string country)
            : base(fileNumber)
        {
            Country = country;
        }
    }
}
