/*
 * Adds AddressType and Address to the matter-link base event. Both filled constructors go through
 * the base's name-key constructor with sequence 0 and an empty reference, so RelationshipKey,
 * MatterNameKey, SortOrder and MatterType stay unset.
 */
namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// An email address of a type (AddressType) given to an individual party, the counterpart of
    /// OrganisationEmailAssignedToPartyEvent.
    /// </summary>
    public class EmailAssignedToPartyEvent : IndividualAssociatedWithMatterEvent, IPartyEvent
    {
        public string AddressType { get; private set; }

        public string Address { get; private set; }

        public EmailAssignedToPartyEvent()
        {
        }

        /// <summary>
        /// Party-only form: the file number and both categories stay null, so the event names no
        /// matter.
        /// </summary>
        public EmailAssignedToPartyEvent(string nameKey, string addressType, string address)
            : base(null, null, null, nameKey, 0, "")
        {
            AddressType = addressType;
            Address = address;
        }

        public EmailAssignedToPartyEvent(string fileNumber, string relationshipCategory, string individualCategory, string nameKey, string addressType, string address)
            : base(fileNumber, relationshipCategory, individualCategory, nameKey, 0, "")
        {
            AddressType = addressType;
            Address = address;
        }
    }
}
