/*
 * Party event for an organisation's updated email, built on the relationship-association update
 * event so it also carries company name, categories and name key.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Model;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class OrganisationEmailUpdatedForPartyEvent : OrganisationRelationshipAssociationUpdatedEvent, IPartyEvent
    {
        public string AddressType { get; private set; }

        public string Address { get; private set; }

        public OrganisationEmailUpdatedForPartyEvent()
        {
        }

        /// <summary>
        /// The type argument becomes AddressType; the identifying values go to the base, which sets
        /// relationship category, organisation category, company name and name key.
        /// </summary>
        public OrganisationEmailUpdatedForPartyEvent(
            string fileNumber,
            string relationshipCategorty,
			string organisationCategory,
            string companyName,
            string type,
            string address,
            string nameKey)
            : base(fileNumber, relationshipCategorty, organisationCategory, companyName, nameKey)
        {
            AddressType = type;
            Address = address;
        }

        /// <summary>
        /// Delegates with a null name key, so the party is identified only by file number,
        /// categories and company name.
        /// </summary>
        public OrganisationEmailUpdatedForPartyEvent(
            string fileNumber,
            string relationshipCategorty,
			string organisationCategory,
            string companyName,
            string type,
            string address)
            : this(
                fileNumber,
                relationshipCategorty,
				organisationCategory,
                companyName,
                type,
                address,
				null)
        {
        }
    }
}
