/*
 * Records an organisation's removal from a matter with an integer Sequence that defaults to 0.
 */
namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class OrganisationsAssociationWithMatterRemovedEvent : OrganisationAssociatedWithMatterEvent
    {

        public int Sequence { get; private set; }

        public OrganisationsAssociationWithMatterRemovedEvent()
        {
        }

        public OrganisationsAssociationWithMatterRemovedEvent(
            string fileNumber,
            string relationshipCategory,
			string organisationCategory,
            string companyName,
			int sequence = 0)
            : base(null,fileNumber, relationshipCategory, organisationCategory, companyName, (string)null)
        {
            Sequence = sequence;
        }

        /// <summary>
        /// Overloads are told apart by argument types: four strings select the constructor above,
        /// while three strings with or without an int, such as ("F1", "Client", "K1", 2), select
        /// this one, which leaves OrganisationCategory null.
        /// </summary>
        public OrganisationsAssociationWithMatterRemovedEvent(
            string fileNumber,
            string relationshipCategory,
            string nameKey,
            int sequence = 0)
			: base(null,fileNumber, relationshipCategory, null, nameKey, (string)null)
        {
            Sequence = sequence;
        }
    }
}
