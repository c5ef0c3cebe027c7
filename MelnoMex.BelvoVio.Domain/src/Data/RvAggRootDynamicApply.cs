/*
 * Abstract aggregate-root base that adds only a protected constructor to RvAggregateRoot.
 */
using MelnoMex.BelvoVio.Client;

namespace MelnoMex.BelvoVio.Domain.Data
{
    public abstract class RvAggRootDynamicApply : RvAggregateRoot
    {
        protected RvAggRootDynamicApply()
        {
        }
    }
}
