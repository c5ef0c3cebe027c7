/*
 * Update variant that reuses every field and constructor of IndividualCreatedEvent. Because it
 * derives from that type, it also matches any IndividualCreatedEvent type test.
 */
using System;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
    public class IndividualInfoUpdatedEvent : IndividualCreatedEvent
    {
        public IndividualInfoUpdatedEvent()
        {
        }

        public IndividualInfoUpdatedEvent(string firstName, string lastName, string middleName, string initials,
            string title, string salutation, string nameKey, DateTime? dateOfBirth)
            : base(firstName, lastName, middleName, initials, title, salutation, nameKey, dateOfBirth)
        {
        }
    }
}
