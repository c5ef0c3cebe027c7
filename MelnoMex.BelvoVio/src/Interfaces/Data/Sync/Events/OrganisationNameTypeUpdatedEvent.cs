/*
 * Party event for an organisation name-type update, with constructors that chain from the fullest
 * down to the base: the key-only forms leave the company name null, and the last one also sets the
 * relationship and matter-name keys.
 */
namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class OrganisationNameTypeUpdatedEvent : OrganisationRelationshipAssociationUpdatedEvent, IPartyEvent
    {

        public OrganisationNameTypeUpdatedEvent()
        {
        }

        public OrganisationNameTypeUpdatedEvent(
            string fileNumber,
            string relationshipCategorty,
			string organisationCategory,
            string companyName,
            string nameKey) 
            :base(fileNumber,relationshipCategorty,organisationCategory,companyName,nameKey)
        {
        }

        public OrganisationNameTypeUpdatedEvent(
            string fileNumber,
            string relationshipCategorty,
			string organisationCategory,
            string nameKey)
			:this(fileNumber,relationshipCategorty,organisationCategory,null,nameKey)
        {
        }


        /// <summary>
        /// Example: ("F1", "Client", "Org", "K1", 3, 7) chains with a null company name, then sets
        /// RelationshipKey 3 and MatterNameKey 7.
        /// </summary>
        public OrganisationNameTypeUpdatedEvent(
            string fileNumber,
            string relationshipCategory,
			string organisationCategory,
            string nameKey,
            int relationshipKey,
            int matterNameKey)
			:this(fileNumber,relationshipCategory,organisationCategory,nameKey)
        {
            RelationshipKey = relationshipKey;
            MatterNameKey = matterNameKey;
        }
    }
}
