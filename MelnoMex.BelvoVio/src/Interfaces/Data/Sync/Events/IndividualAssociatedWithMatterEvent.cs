/*
 * Base event linking an individual party to a matter identified by file number, which is passed on
 * to MatterDomainEvent. These constructors name the individual either by first and last name or by
 * a name key, never both. The widest constructor reuses the name-key one and then adds the keys,
 * sort order and matter type.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// Base event for an individual linked to a matter, the counterpart of
    /// OrganisationAssociatedWithMatterEvent. Keys and SortOrder are set only by the widest
    /// constructor.
    /// </summary>
    public class IndividualAssociatedWithMatterEvent : MatterDomainEvent, IMatterNameAddedEvent, IFilterByMatterTypeEvent
    {
        public string RelationshipCategory { get; private set; }
        public string IndividualCategory { get; private set; }
        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public string NameKey { get; private set; }
        /// <summary>
        /// From here down the setters are protected, so derived events may fill these after
        /// construction; the properties above are set only inside this class.
        /// </summary>
        public string Reference { get; protected set; }
        public int RelationshipKey { get; protected set; }
        public int MatterNameKey { get; protected set; }
        public int Sequence { get; protected set; }
        public float? SortOrder { get; protected set; }
        public string MatterType { get; protected set; }

        public IndividualAssociatedWithMatterEvent() { }

        /// <summary>
        /// Name form: NameKey stays null, as do both keys, SortOrder and MatterType.
        /// </summary>
        public IndividualAssociatedWithMatterEvent(string fileNumber, string relationshipCategory, string individualCategory, string firstName, string lastName, int sequence, string reference)
            : base(fileNumber)
        {
            RelationshipCategory = relationshipCategory;
            IndividualCategory = individualCategory;
            FirstName = firstName;
            LastName = lastName;
            Sequence = sequence;
            Reference = reference;
        }

        /// <summary>
        /// Identifies the individual by name key alone; first and last name stay null.
        /// </summary>
        public IndividualAssociatedWithMatterEvent(string fileNumber, string relationshipCategory, string individualCategory, string nameKey, int sequence, string reference)
            : base(fileNumber)
        {
            RelationshipCategory = relationshipCategory;
            IndividualCategory = individualCategory;
            NameKey = nameKey;
            Sequence = sequence;
            Reference = reference;
        }

        /// <summary>
        /// Passes sequence 0 to the name-key constructor, so an event built this way always has
        /// Sequence 0 and null first and last names.
        /// </summary>
        public IndividualAssociatedWithMatterEvent(string fileNumber, string relationshipCategory, string individualCategory, string nameKey, int relationshipKey, int matterNameKey, string reference, float? sortOrder, string matterType)
            : this(fileNumber, relationshipCategory, individualCategory, nameKey, 0, reference)
        {
            RelationshipKey = relationshipKey;
            MatterNameKey = matterNameKey;
            SortOrder = sortOrder;
            MatterType = matterType;
        }
    }
}
