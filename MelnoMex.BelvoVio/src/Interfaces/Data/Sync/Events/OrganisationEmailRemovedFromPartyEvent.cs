/*
 * Records an email address and its address type removed from an organisation on a matter; unlike
 * the assigned and updated email events it does not implement IPartyEvent.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Model;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class OrganisationEmailRemovedFromPartyEvent : OrganisationAssociatedWithMatterEvent
    {
        public string AddressType { get; private set; }

        public string Address { get; private set; }

        public OrganisationEmailRemovedFromPartyEvent()
        {
        }

        /// <summary>
        /// Goes through the six-argument base, so the company name is stored as NameKey too and
        /// matter title stays null.
        /// </summary>
        public OrganisationEmailRemovedFromPartyEvent(
            string tenant,
            string fileNumber,
            string relationshipCategory,
			string organisationCategory,
            string companyName,
            string addressType,
            string address)
            : base(tenant, fileNumber, relationshipCategory, organisationCategory, companyName, null)
        {
            AddressType = addressType;
            Address = address;
        }

        /// <summary>
        /// Same as the constructor above with a null tenant.
        /// </summary>
        public OrganisationEmailRemovedFromPartyEvent(
            string fileNumber,
            string relationshipCategory,
			string organisationCategory,
            string companyName,
            string addressType,
            string address)
            : this(null, fileNumber, relationshipCategory, organisationCategory, companyName, addressType, address)
        {
        }
    }
}
