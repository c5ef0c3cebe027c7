/*
 * Matter event recording that the staff member with the given code was removed as person assisting
 * from a file, with a null tenant.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class PersonAssistingRemovedEvent : MatterDomainEvent
    {
        public string StaffCode { get; private set; }

        public PersonAssistingRemovedEvent()
        {
        }

        public PersonAssistingRemovedEvent(string fileNumber, string staffCode) : base(fileNumber)
        {
            StaffCode = staffCode;
        }
    }
}
