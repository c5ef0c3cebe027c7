using System;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces
{
    /// <summary>
    /// New values for an agenda date already on the matter; it is applied like the association.
    /// </summary>
    public class AgendaUpdatedEvent : AgendaAssociatedWithMatter
    {
        public AgendaUpdatedEvent()
        {
        }

        public AgendaUpdatedEvent(string fileNumber, string category, string description, string type, bool systemCritical, bool completed, DateTime matterDate, float? sortOrder)
            : base(fileNumber, category, description, type, systemCritical, completed, matterDate, sortOrder)
        {
        }
    }
}
