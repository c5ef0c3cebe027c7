/*
 * Party event recording an updated phone number and its phone type for an organisation, addressed
 * either by a name identifier alone or by full matter details.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Model;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class OrganisationPhoneNumberUpdatedForParty : OrganisationAssociatedWithMatterEvent, IPartyEvent
    {
        public string PhoneType { get; set; }

       
        public IRvPhoneNumber Phone { get; set; }

        public OrganisationPhoneNumberUpdatedForParty()
        {
        }

        /// <summary>
        /// The four-argument base call stores nameId as both CompanyName and NameKey, with file
        /// number and relationship category null.
        /// </summary>
        public OrganisationPhoneNumberUpdatedForParty(
            string nameId, 
            string phoneType, 
            IRvPhoneNumber phone)
            : base(null, null,nameId, (string) null)
        {
            PhoneType = phoneType;
            Phone = phone;
        }


        /// <summary>
        /// Goes through the six-argument base with a null tenant and matter title.
        /// </summary>
        public OrganisationPhoneNumberUpdatedForParty(
            string fileNumber,
            string relationshipCategory,
			string organisationCategory,
            string companyNameOrNameKey,
            string phoneType, 
            IRvPhoneNumber phone)
            : base(null, fileNumber, relationshipCategory, organisationCategory, companyNameOrNameKey, (string)null)
        {
            PhoneType = phoneType;
            Phone = phone;
        }
    }
}
