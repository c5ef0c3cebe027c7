/*
 * Abstract update event for a relationship between a name and a matter; protected constructors let
 * subclasses identify the party by first and last names, by name key with names, or by name key
 * with relationship and matter-name keys.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public abstract class RelationshipAssociationUpdatedEvent : MatterModelUpdatedEvent
    {
        public string RelationshipCategory { get; private set; }
        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public string NameKey { get; private set; }
        public int RelationshipKey { get; protected set; }
        public int MatterNameKey { get; protected set; }

        protected RelationshipAssociationUpdatedEvent() { }

        /// <summary>
        /// Each constructor reassigns FileNumber after the base has set it; here NameKey stays null
        /// and both integer keys stay 0.
        /// </summary>
        protected RelationshipAssociationUpdatedEvent(
            string fileNumber,
            string relationshipCategorty,
            string firstName,
            string lastName
            )
            : base(fileNumber)
        {
            FileNumber = fileNumber;
            RelationshipCategory = relationshipCategorty;
            FirstName = firstName;
            LastName = lastName;
        }

        /// <summary>
        /// All five parameters are strings, so arguments in the wrong order still compile; nameKey
        /// comes between the category and the names.
        /// </summary>
        protected RelationshipAssociationUpdatedEvent(
            string fileNumber,
            string relationshipCategorty,
            string nameKey,
            string firstName,
            string lastName)
            : base(fileNumber)
        {
            FileNumber = fileNumber;
            RelationshipCategory = relationshipCategorty;
            NameKey = nameKey;
            FirstName = firstName;
            LastName = lastName;
        }

        /// <summary>
        /// The only constructor that sets RelationshipKey and MatterNameKey; FirstName and LastName
        /// stay null.
        /// </summary>
        protected RelationshipAssociationUpdatedEvent(
            string fileNumber,
            string relationshipCategorty,
            string nameKey,
            int relationshipKey,
            int matterNameKey)
            : base(fileNumber)
        {
            FileNumber = fileNumber;
            RelationshipCategory = relationshipCategorty;
            NameKey = nameKey;
            RelationshipKey = relationshipKey;
            MatterNameKey = matterNameKey;
        }
    }


}
