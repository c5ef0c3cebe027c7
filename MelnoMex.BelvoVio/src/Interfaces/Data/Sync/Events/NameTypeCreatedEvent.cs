/*
 * Name-creation event that also records a byte sequence; the type argument is passed on in the
 * individual-category position of NameCreatedEvent.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class NameTypeCreatedEvent : NameCreatedEvent
    {
        public NameTypeCreatedEvent() { }
        public NameTypeCreatedEvent(string fileNumber, string relationshipCategory, string type, string firstName, string lastName
            , byte sequence) : base(fileNumber,relationshipCategory, type ,firstName, lastName)
        {
            Sequence = sequence;
        }
        
    }
}
