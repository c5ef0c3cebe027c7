/*
 * Answer to the default-matter question: the orchestrator stores Matter as the default when
 * ShouldSet is true, otherwise postpones asking again.
 */
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.GraphQL.Client.Models.Matter;

namespace BelvoVio.Features.BelvoVio_Mobile.SmartSettings
{
    public class SetDefaultMatter : IEvent
    {
        public MatterSummary Matter { get; }
        public bool ShouldSet { get; }

        public SetDefaultMatter(MatterSummary matter, bool shouldSet)
        {
            Matter = matter;
            ShouldSet = shouldSet;
        }
    }
}
