/*
 * Name-type update event built either from first and last names or from a name key plus
 * relationship and matter-name keys.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
   public class NameTypeUpdatedEvent : NameUpdatedEvent

    {
        public NameTypeUpdatedEvent(){}
            /// <summary>
            /// Through NameUpdatedEvent this leaves file number and relationship category null and
            /// both names empty, then sets the two integer keys.
            /// </summary>
            public NameTypeUpdatedEvent(string nameKey, string type,
            int relationshipKey, int matterNameKey)
                : base( null,null,type,nameKey)
        {
                RelationshipKey = relationshipKey;
            MatterNameKey = matterNameKey;
        }

         
        

        public NameTypeUpdatedEvent(string fileNumber,
                                string relationshipCategorty,
                                string type,
                                string firstName,
                                string lastName)
            : base(fileNumber, relationshipCategorty,type, firstName, lastName)
        {
        }
    }
}
