/*
 * Party event for a newly created individual name on a matter, built either from first and last
 * names or from a single name key; both constructors pass the same fixed trailing arguments to the
 * base.
 */
namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class NameCreatedEvent : IndividualAssociatedWithMatterEvent, IPartyEvent
       
    {
        public NameCreatedEvent()
        {
        }

        public NameCreatedEvent(string fileNumber, string relationshipCategory, string individualCategory, string firstName, string lastName) : base(fileNumber, relationshipCategory,individualCategory, firstName, lastName, 0, "")
        {

        }

        public NameCreatedEvent(string fileNumber, string relationshipCategory, string individualCategory, string nameKey)
            : base(fileNumber, relationshipCategory,individualCategory, nameKey, 0, "")
        {
            

        }
    }
}
