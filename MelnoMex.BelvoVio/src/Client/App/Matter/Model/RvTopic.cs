/*
 * Topic on a matter file, identified by category, holding data entries identified by their data
 * label. Query results and events reach entries through GetOrCreateTopicDataById, which adds an
 * entry the first time its id is used. Generic entity changes go to the topic's own properties
 * through EntityChanges.
 */
#pragma warning disable CS1591

using System.Collections.Generic;
using System.Linq;
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class RvTopic :  IRvdTopic
    {
        public string FileNumber { get; private set; }

        /// <summary>
        /// Starts empty and is replaced with a new array whenever an entry is added.
        /// </summary>
        public IRvdTopicData[] TopicData { get; private set; }

        public string Category { get; private set; }

        public string Description { get; private set; }

        public float? SortOrder { get; private set; }

        public string Notes { get; private set; }

        public RvTopic(string fileNumber, string category)
        {
            FileNumber = fileNumber;
            Category = category;
            TopicData = new RvTopicData[] { };
        }

        /// <summary>
        /// Returns the entry whose label equals id, or creates one carrying this topic's file
        /// number and category with id as its label, and appends it.
        /// </summary>
        public IRvdTopicData GetOrCreateTopicDataById(string id)
        {
            var data = TopicData.FirstOrDefault(f => f.GetId() == id);

            if (data != null)
            {
                return data;
            }

            var rvData = new RvTopicData(FileNumber, Category, id);
            TopicData = TopicData.Union(new[] { rvData }).ToArray();

            return rvData;
        }

        /// <summary>
        /// Result rows are matched by Label, so rows sharing a label all update one entry.
        /// </summary>
        public void ApplyResult(RjTopic result)
        {
            Description = result.Description;
            SortOrder = (float)result.SortOrder;
            foreach (var data in result.TopicData)
            {
                GetOrCreateTopicDataById(data.Label).ApplyResult(data);
            }
        }

        public void Apply(IEnumerable<EntityChange> changes)
        {
        EntityChanges.ApplyChanges(this, changes);
        }

        /// <summary>
        /// Looks up by the event's Category. The next two overloads use TopicCategory and DataLabel
        /// instead, and whichever value is used becomes the label of a newly created entry.
        /// </summary>
        public void Apply(TopicDataUpdatedEvent state)
        {
            GetOrCreateTopicDataById(state.Category).Apply(state);
        }

        public void Apply(DataFieldAssociatedWithTopicDataEvent state)
        {
            GetOrCreateTopicDataById(state.TopicCategory).Apply(state);
        }

        public void Apply(DataFieldForTopicDataUpdatedEvent state)
        {
            GetOrCreateTopicDataById(state.DataLabel).Apply(state);
        }

        /// <summary>
        /// Category is the identity used when topics are looked up by id.
        /// </summary>
        public string GetId()
        {
            return this.Category;
        }

        /// <summary>
        /// Unlike ApplyResult, accepts null and so can clear the order.
        /// </summary>
        public void SetOrder(float? sortOrder)
        {
            SortOrder = sortOrder;
        }

        public void SetDescription(string description)
        {
            Description = description;
        }
    }
}
