/*
 * One data entry within a topic, holding a string or date value, a sort order and a data field
 * whose label is the entry's id. Query results and association events replace the data field
 * outright. Field-update events apply changes to the existing field, and topic-data updates apply
 * changes to this entry itself.
 */
using System;
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class RvTopicData : IRvdTopicData
    {
        public string FileNumber { get; private set; }
        public string TopicCategory { get; private set; }
        public string StringValue { get; private set; }
        public int? SortOrder { get; private set; }
        public DateTime? DateValue { get; private set; }

        public IRvdDataField Data { get; private set; }


        /// <summary>
        /// The label passed here is the initial id until Data is replaced.
        /// </summary>
        public RvTopicData(string fileNumber, string topicCategory, string dataLabel)
        {
            FileNumber = fileNumber;
            TopicCategory = topicCategory;
            Data = new RvDataField(dataLabel);
        }

        public string GetId()
        {
            return Data.Label;
        }

        public void ApplyResult(RjTopicData result)
        {
            StringValue = result.StringValue;
            SortOrder = (int)result.SortOrder;
            DateValue = result.DateValue;
            // Replacing Data discards earlier field state. DataFormat is then set by property name
            // through EntityChanges, and a missing format is stored as an empty string.
            Data = new RvDataField(result.Label);
            EntityChanges.SetProperty(Data, "DataFormat", result.DataFormat ?? "");
        }

        public void Apply(TopicDataUpdatedEvent state)
        {
            // Hands the event's change set to the ApplyChanges extension for this entry.
            this.ApplyChanges(state.Changes);
        }

        public void Apply(DataFieldAssociatedWithTopicDataEvent state)
        {
            // Replaces the field with a fresh one for the new label, so GetId changes and earlier
            // field changes are lost.
            Data = new RvDataField(state.DataLabel);
        }

        public void Apply(DataFieldForTopicDataUpdatedEvent state)
        {
            // Changes the existing field in place, so its label and id stay the same unless the
            // changes alter them.
            Data.ApplyChanges(state.Changes);
        }
    }
}
