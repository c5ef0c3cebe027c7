/*
 * An event carrying one matter's new category, keyed by file number through MatterDomainEvent. The
 * empty constructor leaves Category null.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces
{
    /// <summary>
    /// Sets the matter's category.
    /// </summary>
    public class MatterCategoryAssignedEvent : MatterDomainEvent
    {
        public string Category { get; private set; }

        public MatterCategoryAssignedEvent()
        {
        }

        public MatterCategoryAssignedEvent(string fileNumber, string category)
            : base(fileNumber)
        {
            Category = category;
        }
    }
}
