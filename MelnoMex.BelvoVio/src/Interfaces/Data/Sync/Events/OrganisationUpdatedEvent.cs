/*
 * Update event for an organisation on a matter that adds its business type to the
 * relationship-association base fields.
 */
namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class OrganisationUpdatedEvent : OrganisationRelationshipAssociationUpdatedEvent
    {
        public string BusinessType { get; private set; }

        public OrganisationUpdatedEvent()
        {
        }

        /// <summary>
        /// Every value except businessType goes to the base; the name key may be null when reached
        /// from the shorter constructor.
        /// </summary>
        public OrganisationUpdatedEvent(
            string fileNumber,
            string relationshipCategory,
			string organisationCategory,
            string companyName,
            string businessType,
            string nameKey
            )
            : base(fileNumber, relationshipCategory, organisationCategory, companyName, nameKey)
        {
            BusinessType = businessType;
        }

        /// <summary>
        /// Delegates with a null name key, so only file number, categories and company name
        /// identify the organisation.
        /// </summary>
        public OrganisationUpdatedEvent(
           string fileNumber,
           string relationshipCategory,
		   string organisationCategory,
           string companyName,
           string businessType
           )
			: this(fileNumber, relationshipCategory, organisationCategory, companyName, businessType, null)
        {
        }
    }
}
