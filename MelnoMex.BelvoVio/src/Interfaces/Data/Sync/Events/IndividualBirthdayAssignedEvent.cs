/*
 * Tenant-level event keyed by the party's NameKey alone, with no matter fields; both values are
 * set only by the two-argument constructor, and the parameterless one leaves them null.
 */
using System;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// An individual party's date of birth; null clears it.
    /// </summary>
    public class IndividualBirthdayAssignedEvent : TenantDomainEvent, IPartyEvent
    {
        public string NameKey { get; private set; }

        public DateTime? DateOfBirth { get; private set; }

        public IndividualBirthdayAssignedEvent()
        {
        }

        public IndividualBirthdayAssignedEvent(string nameKey, DateTime? dateOfBirth)
        {
            NameKey = nameKey;
            DateOfBirth = dateOfBirth;
        }
    }
}
