namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// Update event for an individual's relationship on a matter, the counterpart of
    /// OrganisationRelationshipAssociationUpdatedEvent. Type is the individual's category.
    /// </summary>
    public class IndividualRelationshipAssociationUpdatedEvent : RelationshipAssociationUpdatedEvent
    {
        public string Type { get; private set; }

        /// <summary>The type of relationship (see RelationshipRoleType).</summary>
        public byte RelationshipRole { get; private set; }

        public string Description { get; private set; }

        public string LongDescription { get; private set; }

        public float? SortOrder { get; private set; }

        public string Notes { get; private set; }

        public IndividualRelationshipAssociationUpdatedEvent()
        {
        }

        public IndividualRelationshipAssociationUpdatedEvent(string fileNumber, string relationshipCategorty, string type, string firstName, string lastName)
            : base(fileNumber, relationshipCategorty, firstName, lastName)
        {
            Type = type;
        }

        public IndividualRelationshipAssociationUpdatedEvent(string fileNumber, string relationshipCategorty, string type, string nameKey, string firstName, string lastName)
            : base(fileNumber, relationshipCategorty, nameKey, firstName, lastName)
        {
            Type = type;
        }

        /// <summary>
        /// The full form, the only one that sets the role, descriptions, SortOrder and Notes.
        /// </summary>
        public IndividualRelationshipAssociationUpdatedEvent(string fileNumber, string relationshipCategorty, string type, string nameKey, int relationshipKey, int matterNameKey,
            byte relationshipRole, string description, string longDescription, float? sortOrder, string notes)
            : base(fileNumber, relationshipCategorty, nameKey, relationshipKey, matterNameKey)
        {
            Type = type;
            RelationshipRole = relationshipRole;
            Description = description;
            LongDescription = longDescription;
            SortOrder = sortOrder;
            Notes = notes;
        }
    }
}
