namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// A field definition (by its label) attached to the data of a matter topic.
    /// </summary>
    public class DataFieldAssociatedWithTopicDataEvent : Domain.Events.MatterDomainEvent
    {
        public string TopicCategory { get; private set; }

        public string DataLabel { get; private set; }

        public DataFieldAssociatedWithTopicDataEvent()
        {
        }

        public DataFieldAssociatedWithTopicDataEvent(string fileNumber, string topicCategory, string dataLabel)
            : base(fileNumber)
        {
            TopicCategory = topicCategory;
            DataLabel = dataLabel;
        }
    }
}
