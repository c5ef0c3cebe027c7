using System;
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public class MatterTopics : GraphObject
    {
        public IEnumerable<MatterTopic> Topics { get; set; }
    }

    /// <summary>
    /// A titled group of labelled values kept on a matter.
    /// </summary>
    public class MatterTopic : GraphObject
    {
        public string Description { get; set; }

        public double SortOrder { get; set; }

        public IEnumerable<MatterTopicData> TopicData { get; set; }
    }

    /// <summary>
    /// One value of a topic; a DateValue is shown in place of StringValue, and Types 3 and 4 are
    /// money amounts.
    /// </summary>
    public class MatterTopicData : GraphObject
    {
        public string Label { get; set; }

        public string StringValue { get; set; }

        public DateTime? DateValue { get; set; }

        public int Type { get; set; }
    }
}
