using MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// Update event for an organisation relationship on a matter. It keeps its own copies of fields
    /// that are also declared on OrganisationAssociatedWithMatterEvent, so values do not flow
    /// between the two hierarchies.
    /// </summary>
    public class OrganisationRelationshipAssociationUpdatedEvent : MatterModelUpdatedEvent, IFilterByMatterTypeEvent
    {
        public string CompanyName { get; private set; }
        public string RelationshipCategory { get; private set; }
		public string OrganisationCategory { get; private set; }
        public string NameKey { get; private set; }
        public string Reference { get; protected set; }
        public int RelationshipKey { get; protected set; }
        public int MatterNameKey { get; protected set; }

        /// <summary>The type of relationship. This field is normally used for
        ///     External Solicitor and Mortgagee to Client relationships.
        /// </summary>
        public byte RelationshipRole { get; private set; }

        /// <summary>
        ///     A short description of the relationship (e.g., 'Related to Client').
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        ///     A more complete description for reporting purposes (e.g., 'Defendant in Legal Aid Claim').
        /// </summary>
        public string LongDescription { get; private set; }

        /// <summary>
        ///     The order this relationship appears in reporting (As some
        ///     relationships have multiple rows for one matter).
        /// </summary>
        public float? SortOrder { get; private set; }

        /// <summary>The parties prepared to give reference. Users can store extra information about the Name at the
        ///     present time in these Notes. The information is displayed on all Name screens for all matters the
        ///     Name is associated with.
        /// </summary>
        public string Notes { get; private set; }

        /// <summary>
        /// Set only by the widest constructor. It is null for the other constructors, which affects
        /// filtering by matter type.
        /// </summary>
        public string MatterType { get; private set; }

        public OrganisationRelationshipAssociationUpdatedEvent()
        {
        }
        
        /// <summary>
        /// Relationship and matter-name keys stay 0 and Reference stays null.
        /// </summary>
        public OrganisationRelationshipAssociationUpdatedEvent(
            string fileNumber,
            string relationshipCategorty,
			string organisationCategory,
            string companyName,
            string nameKey)
            : base(fileNumber)
        {
            RelationshipCategory = relationshipCategorty;
            CompanyName = companyName;
			OrganisationCategory = organisationCategory;
            NameKey = nameKey;
        }

        /// <summary>
        /// Leaves NameKey null.
        /// </summary>
        public OrganisationRelationshipAssociationUpdatedEvent(
            string fileNumber,
            string relationshipCategorty,
			string organisationCategory,
            string companyName)
			:this(fileNumber,relationshipCategorty,organisationCategory,companyName,null)
        {
        
        }

        /// <summary>
        /// Description, notes, SortOrder, RelationshipRole and MatterType are left at their
        /// defaults.
        /// </summary>
        public OrganisationRelationshipAssociationUpdatedEvent(
            string fileNumber,
            string relationshipCategorty,
			string organisationCategory,
            string companyName,
            string nameKey,
            string reference,
            int relationshipKey,
            int matterNameKey)
            : base(fileNumber)
        {
            RelationshipCategory = relationshipCategorty;
            CompanyName = companyName;
			OrganisationCategory = organisationCategory;
            NameKey = nameKey;
            RelationshipKey = relationshipKey;
            MatterNameKey = matterNameKey;
            Reference = reference;
        }

        /// <summary>
        /// The full form. This is the only constructor that sets MatterType, RelationshipRole, the
        /// descriptions, SortOrder and Notes.
        /// </summary>
        public OrganisationRelationshipAssociationUpdatedEvent(
            string fileNumber,
            string relationshipCategorty,
			string organisationCategory,
            string companyName,
            string nameKey,
            string reference,
            int relationshipKey,
            int matterNameKey,
            byte relationshipRole,
            string description,
            string longDescription,
            float? sortOrder,
            string notes,string matterType)
            : base(fileNumber)
        {
            RelationshipCategory = relationshipCategorty;
            CompanyName = companyName;
			OrganisationCategory = organisationCategory;
            NameKey = nameKey;
            RelationshipKey = relationshipKey;
            MatterNameKey = matterNameKey;
            Reference = reference;
            RelationshipRole = relationshipRole;
            Description = description;
            LongDescription = longDescription;
            SortOrder = sortOrder;
            Notes = notes;
            MatterType = matterType;
        }
    }
}
