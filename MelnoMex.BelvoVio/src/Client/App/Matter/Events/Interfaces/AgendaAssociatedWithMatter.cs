/*
 * An event recording one agenda date on the matter named by file number, which is passed to
 * MatterDomainEvent. Besides category, description and type, it carries whether the date is system
 * critical and completed, the date itself and an optional sort order. The full constructor sets
 * all values once. The empty one leaves them at their defaults, with MatterDate at
 * DateTime.MinValue.
 */
using System;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces
{
    /// <summary>
    /// A date put on a matter's agenda. The date is named by Category, Description and Type.
    /// </summary>
    public class AgendaAssociatedWithMatter : MatterDomainEvent
    {
        public string Category { get; private set; }
        public string Description { get; private set; }
        public string Type { get; private set; }
        public bool SystemCritical { get; private set; }
        public bool Completed { get; private set; }
        public DateTime MatterDate { get; private set; }
        public float? SortOrder { get; private set; }

        public AgendaAssociatedWithMatter()
        {
        }

        public AgendaAssociatedWithMatter(string fileNumber, string category, string description, string type, bool systemCritical, bool completed, DateTime matterDate, float? sortOrder)
            : base(fileNumber)
        {
            Category = category;
            Description = description;
            Type = type;
            SystemCritical = systemCritical;
            Completed = completed;
            MatterDate = matterDate;
            SortOrder = sortOrder;
        }
    }
}
