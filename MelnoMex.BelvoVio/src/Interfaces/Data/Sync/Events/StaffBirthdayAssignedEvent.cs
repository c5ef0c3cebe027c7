/*
 * Staff event carrying a date of birth for a staff code; the date is nullable and has a public
 * setter.
 */
using System;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class StaffBirthdayAssignedEvent : StaffDomainEvent
    {
        public DateTime? DateOfBirth { get; set; }

        public StaffBirthdayAssignedEvent() : base(null)
        {
        }

        public StaffBirthdayAssignedEvent(string staffCode, DateTime? dateOfBirth) : base(staffCode)
        {
            DateOfBirth = dateOfBirth;
        }
    }
}
