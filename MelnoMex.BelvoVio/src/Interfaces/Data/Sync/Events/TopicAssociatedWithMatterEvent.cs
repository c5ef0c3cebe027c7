/*
 * Matter event linking a topic category to a file, with a matter type exposed through
 * IFilterByMatterTypeEvent, an optional description and a sort order.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class TopicAssociatedWithMatterEvent : MatterDomainEvent, IFilterByMatterTypeEvent
    {
        public string Category { get; set; }
        public float? SortOrder { get; set; }
        public string Description { get; set; }

        public string MatterType { get; set; }

        public TopicAssociatedWithMatterEvent()
        {
        }

        /// <summary>
        /// Omitted arguments give an empty description and SortOrder 0; pass null explicitly to
        /// leave SortOrder unset. FileNumber is set by the base and again here.
        /// </summary>
        public TopicAssociatedWithMatterEvent(string fileNumber, string category, string matterType, string description = "", float? sortOrder = 0)
            : base(fileNumber)
        {
            FileNumber = fileNumber;
            Category = category;
            SortOrder = sortOrder;
            Description = description;
            MatterType = matterType;
        }
    }
}
