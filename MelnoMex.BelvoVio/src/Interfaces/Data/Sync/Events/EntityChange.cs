using System;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// One field change carried by an update event: what kind of change, which property, and the
    /// new value.
    /// </summary>
    public class EntityChange
    {
        public EntityChangeType ChangeType { get; private set; }

        public string Property { get; private set; }

        public Object Value { get; private set; }

        public EntityChange()
        {
        }

        public EntityChange(EntityChangeType changeType, string property, Object value)
        {
            ChangeType = changeType;
            Property = property;
            Value = value;
        }
    }
}
