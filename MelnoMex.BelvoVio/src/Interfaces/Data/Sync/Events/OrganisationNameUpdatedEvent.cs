/*
 * Update event for an organisation's name on a matter, passing file number, categories, company
 * name and an optional name key to the relationship-association base; unlike the name-type update
 * it is not an IPartyEvent.
 */
namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class OrganisationNameUpdatedEvent : OrganisationRelationshipAssociationUpdatedEvent
    {
        public OrganisationNameUpdatedEvent()
        {
        }


        public OrganisationNameUpdatedEvent(
            string fileNumber,
            string relationshipCategorty,
			string organisationCategory,
            string companyName,
            string nameKey) 
            :base(fileNumber,relationshipCategorty, organisationCategory,companyName,nameKey)
        {
        }

        /// <summary>
        /// Four-argument form delegates with a null name key.
        /// </summary>
        public OrganisationNameUpdatedEvent(
            string fileNumber,
            string relationshipCategorty,
			string organisationCategory,
            string companyName)
			:this(fileNumber,relationshipCategorty,organisationCategory,companyName,null)
        {
        }

    }
}
