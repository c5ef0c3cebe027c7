/*
 * Party event recording an address created for an organisation on a matter, with its address type.
 * Both constructors send the company name or name key to the base, which stores it as both
 * CompanyName and NameKey, and leave tenant and matter title null.
 */
using MelnoMex.Common.Client.Serialisation;
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using Newtonsoft.Json;
using RvAddress = MelnoMex.BelvoVio.Client.App.Matter.Model.RvAddress;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class OrganisationAddressCreatedEvent : OrganisationAssociatedWithMatterEvent, IPartyEvent
    {
        public string AddressType { get; set; }

        /// <summary>
        /// The converter deserialises this interface-typed property as the concrete RvAddress
        /// aliased above.
        /// </summary>
        [JsonConverter(typeof(ConcreteTypeConverter<RvAddress>))]
        public IRvAddress Address { get; private set; }

        public OrganisationAddressCreatedEvent()
        {
        }

        public OrganisationAddressCreatedEvent(
            string fileNumber,
            string relationshipCategory,
            string organisationCategory,
            string companyNameOrNameKey,
            string addressType,
            IRvAddress address)
            : base(null, fileNumber, relationshipCategory, organisationCategory, companyNameOrNameKey, (string)null)
        {
            Address = address;
            AddressType = addressType;
        }

        /// <summary>
        /// Shorter form: the relationship and organisation categories are left null.
        /// </summary>
        public OrganisationAddressCreatedEvent(
            string fileNumber,
            string companyNameOrNameKey,
            string addressType,
            IRvAddress address)
            : base(fileNumber, null, companyNameOrNameKey, (string)null)
        {
            Address = address;
            AddressType = addressType;
        }
    }
}
