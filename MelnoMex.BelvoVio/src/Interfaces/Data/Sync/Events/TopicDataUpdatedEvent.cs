/*
 * Matter update event for topic data, carrying a topic category, a category and the matter type
 * exposed through IFilterByMatterTypeEvent; FileNumber is set by the base and again by the
 * constructor.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class TopicDataUpdatedEvent : MatterModelUpdatedEvent, IFilterByMatterTypeEvent
    {
        public string TopicCategory { get; private set; }
        public string Category { get; private set; }
        public string MatterType { get; private set; }

        public TopicDataUpdatedEvent()
        {
        }

        public TopicDataUpdatedEvent(string fileNumber, string topicCategory, string category, string matterType)
            : base(fileNumber)
        {
            FileNumber = fileNumber;
            TopicCategory = topicCategory;
            Category = category;
            MatterType = matterType;
        }
    }
}
