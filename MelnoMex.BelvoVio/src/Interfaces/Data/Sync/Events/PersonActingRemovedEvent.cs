/*
 * Matter event recording that the staff member with the given code was removed as person acting
 * from a file, with a null tenant.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class PersonActingRemovedEvent : MatterDomainEvent
    {
        public string StaffCode { get; private set; }

        public PersonActingRemovedEvent()
        {
        }

        public PersonActingRemovedEvent(string fileNumber, string staffCode) : base(fileNumber)
        {
            StaffCode = staffCode;
        }
    }
}
