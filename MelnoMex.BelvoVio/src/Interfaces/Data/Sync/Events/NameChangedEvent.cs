/*
 * Name-change event for an individual on a matter: the base receives the new first and last names,
 * while the old ones stay here in OldFirstName and OldLastName.
 */
namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
   public class NameChangedEvent : IndividualAssociatedWithMatterEvent
    {
        public string OldLastName { get; private set; }
        public string OldFirstName { get; private set; }

        public NameChangedEvent()
        {
        }

        public NameChangedEvent(string fileNumber, string relationshipCategory,  string individualCategory, string oldFirstName, string oldLastName, string newfirstName, string newlastName)
            : base(fileNumber, relationshipCategory,individualCategory, newfirstName, newlastName, 0, "")
        {
            OldFirstName = oldFirstName;
            OldLastName = oldLastName;
        }
    }
}
