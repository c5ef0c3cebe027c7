/*
 * Contract for an identifiable matter topic with a file number, category, description, notes, sort
 * order and an array of topic data items. Items are reached by id through a get-or-create method.
 * The three Apply overloads take either a change sequence or one of two topic data event types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    public interface IRvdTopic
        : Data.Model.IRvMatterTopic, BelvoVio.Client.IIdentifiable<string>
    {
        String FileNumber { get;  }

        IRvdTopicData[] TopicData { get; }

        String Category { get;  }

        String Description { get;  }

        Single? SortOrder { get;  }

        String Notes { get;  }

        IRvdTopicData GetOrCreateTopicDataById(string id);

        void Apply(IEnumerable<EntityChange> changes);

        void Apply(TopicDataUpdatedEvent state);

        void Apply(DataFieldForTopicDataUpdatedEvent state);
    }
}
