/*
 * Contract for an identifiable topic datum with a string value, a nullable date value, a nullable
 * sort order and a data field. ApplyResult takes an RjTopicData. Each of the three Apply overloads
 * takes a topic data event type, and the compiler picks one by the argument's static type.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using System;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    public interface IRvdTopicData
        : Data.Model.IRvMatterTopicDatum, BelvoVio.Client.IIdentifiable<string>
    {
        String FileNumber { get;  }

        String TopicCategory { get;  }

        String StringValue { get;  }

        Int32? SortOrder { get;  }

        DateTime? DateValue { get;  }

        IRvdDataField Data { get;  }

        void ApplyResult(RjTopicData result);

        void Apply(TopicDataUpdatedEvent state);

        void Apply(DataFieldAssociatedWithTopicDataEvent state);

        void Apply(DataFieldForTopicDataUpdatedEvent state);
    }
}
