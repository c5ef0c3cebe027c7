/*
 * Party event recording a company name assigned to an organisation on a matter.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class OrganisationCompanyNameAssignedEvent : OrganisationAssociatedWithMatterEvent, IPartyEvent
    {
        public OrganisationCompanyNameAssignedEvent()
        {
        }

        public OrganisationCompanyNameAssignedEvent(
            string fileNumber,
            string relationshipCategorty,
			string organisationCategory,
            string companyName)
            : base(fileNumber, relationshipCategorty, organisationCategory, companyName)
        {
        }

        /// <summary>
        /// The base stores the name key as both NameKey and CompanyName with no file number, then
        /// CompanyName is overwritten with the given name.
        /// </summary>
        public OrganisationCompanyNameAssignedEvent(string nameKey, string companyName)
            :base(null,null, nameKey,(string)null)
        {
            CompanyName = companyName;
        }
    }
}
