/*
 * Matter update event for a topic association, carrying the topic category and the matter type
 * exposed through IFilterByMatterTypeEvent; FileNumber is set by the base and again by the
 * constructor.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class TopicAssociationUpdatedEvent : MatterModelUpdatedEvent, IFilterByMatterTypeEvent
    {
        public string Category { get; set; }
        public string MatterType { get; private set; }

        public TopicAssociationUpdatedEvent()
        {
        }

        public TopicAssociationUpdatedEvent(string fileNumber, string category, string matterType)
            : base(fileNumber)
        {
            FileNumber = fileNumber;
            Category = category;
            MatterType = matterType;
        }
    }
}
