using System;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// Field changes to one agenda date of a matter, named by its category, description and type.
    /// </summary>
    public class MatterAgendaUpdatedEvent : MatterModelUpdatedEvent
    {
        public string Category { get; private set; }

        public string Description { get; private set; }

        public string Type { get; private set; }

        public MatterAgendaUpdatedEvent()
        {
        }

        public MatterAgendaUpdatedEvent(string fileNumber, string category, string description, string type)
            : base(fileNumber)
        {
            Category = category;
            Description = description;
            Type = type;
        }
    }
}
