/*
 * Party event recording an email address and its address type assigned to an organisation,
 * identified either by matter details or by name key alone.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Model;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class OrganisationEmailAssignedToPartyEvent : OrganisationAssociatedWithMatterEvent, IPartyEvent
    {
        public string AddressType { get; private set; }

        public string Address { get; private set; }

        public OrganisationEmailAssignedToPartyEvent()
        {

            
        }

        /// <summary>
        /// The six-argument base call stores the company name as NameKey too; tenant and matter
        /// title stay null.
        /// </summary>
        public OrganisationEmailAssignedToPartyEvent(
         string fileNumber,
            string relationshipCategory,
			string organisationCategory,
         string companyName,
         string addressType,
         string address)
            : base(null,fileNumber, relationshipCategory,organisationCategory, companyName, null)
        {
            AddressType = addressType;
            Address = address;
        }
        
        /// <summary>
        /// Name-key form: file number and relationship category are null.
        /// </summary>
        public OrganisationEmailAssignedToPartyEvent(string nameKey, string addressType,string address)
            :base(null,null, nameKey, (string)null)
        {
            AddressType = addressType;
            Address = address;
        }
    
    }
}
