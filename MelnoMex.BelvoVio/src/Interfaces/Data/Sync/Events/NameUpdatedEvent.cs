/*
 * Party update event for an individual name, built from first and last names or from a name key;
 * key-based constructors pass empty strings for both names, and omitted file number, category and
 * type are null.
 */
namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class NameUpdatedEvent : IndividualRelationshipAssociationUpdatedEvent, IPartyEvent
    {
        public NameUpdatedEvent()
        {
        }

public NameUpdatedEvent(string firstName, string lastName)
                : base(null, null, null, firstName, lastName)

        {
            
        }
        public NameUpdatedEvent(
            string fileNumber,
            string relationshipCategorty,
            string type,
            string firstName,
            string lastName)
            : base(fileNumber, relationshipCategorty, type, firstName, lastName)
        {
        }

        /// <summary>
        /// Example: new NameUpdatedEvent("K1") reaches the base as (null, null, null, "K1", "",
        /// "").
        /// </summary>
        public NameUpdatedEvent(string nameKey)
            :base(null,null,null,nameKey,"","")
        {
            
        }

        public NameUpdatedEvent(
           string fileNumber,
           string relationshipCategorty,
           string type,
           string nameKey)
            : base(fileNumber, relationshipCategorty, type, nameKey,"","")
        {
        }

    }
}
