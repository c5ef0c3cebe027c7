namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// Field changes to the definition (DataLabel) of a data entry in the topic Category. It is a
    /// TopicAssociationUpdatedEvent, so the changes also reach the topic.
    /// </summary>
    public class DataFieldForTopicDataUpdatedEvent : TopicAssociationUpdatedEvent
    {
        public string DataLabel { get; private set; }

        public DataFieldForTopicDataUpdatedEvent()
        {
        }

        public DataFieldForTopicDataUpdatedEvent(string fileNumber, string category, string dataLabel, string matterType)
            : base(fileNumber, category, matterType)
        {
            DataLabel = dataLabel;
        }
    }
}
