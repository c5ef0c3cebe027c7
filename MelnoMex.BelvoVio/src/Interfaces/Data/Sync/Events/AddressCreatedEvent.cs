using MelnoMex.Common.Client.Serialisation;
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using Newtonsoft.Json;
using RvAddress = MelnoMex.BelvoVio.Client.App.Matter.Model.RvAddress;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// An address of a type given to an individual party, the counterpart of
    /// OrganisationAddressCreatedEvent. The address is read back as RvAddress.
    /// </summary>
    public class AddressCreatedEvent : IndividualAssociatedWithMatterEvent, IPartyEvent
    {
        public string Type { get; private set; }

        [JsonConverter(typeof(ConcreteTypeConverter<RvAddress>))]
        public IRvAddress Address { get; private set; }

        public AddressCreatedEvent()
        {
        }

        public AddressCreatedEvent(string nameKey, string type, IRvAddress address)
            : base(null, null, null, nameKey, 0, "")
        {
            Type = type;
            Address = address;
        }
    }
}
