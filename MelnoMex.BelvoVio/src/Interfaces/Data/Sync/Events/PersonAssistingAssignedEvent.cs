/*
 * Matter event recording that a staff member, given by staff code, was assigned as person
 * assisting on a file; the tenant is left null.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class PersonAssistingAssignedEvent : MatterDomainEvent
    {
        public string StaffCode { get; private set; }

        public PersonAssistingAssignedEvent()
        {
            
        }

        public PersonAssistingAssignedEvent(
            string fileNumber,
            string staffCode) : base(fileNumber)
        {
            StaffCode = staffCode;
        }
    }
}
