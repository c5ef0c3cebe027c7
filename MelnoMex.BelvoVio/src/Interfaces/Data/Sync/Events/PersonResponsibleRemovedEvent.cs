/*
 * Matter event recording that the staff member with the given code was removed as person
 * responsible for a file, with a null tenant.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class PersonResponsibleRemovedEvent : MatterDomainEvent
    {
        public string StaffCode { get; private set; }

        public PersonResponsibleRemovedEvent()
        {
        }

        public PersonResponsibleRemovedEvent(string fileNumber, string staffCode) : base(fileNumber)
        {
            StaffCode = staffCode;
        }
    }
}
