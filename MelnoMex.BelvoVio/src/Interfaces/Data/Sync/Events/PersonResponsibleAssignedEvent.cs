/*
 * Matter event recording that a staff member, given by staff code, was made person responsible for
 * a file; FileNumber is set by the base and again here.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class PersonResponsibleAssignedEvent : MatterDomainEvent
    {
        public string StaffCode { get; private set; }

        public PersonResponsibleAssignedEvent()
        {
            
        }

        public PersonResponsibleAssignedEvent(
            string fileNumber,
            string staffCode) : base(fileNumber)
        {
            FileNumber = fileNumber;
            StaffCode = staffCode;
        }
    }
}
