/*
 * Two queries keyed by a numeric matter id rather than a file number: one answered with a full
 * RvMatterSummary, the other with an RvMatterSummaryBrief.
 */
using MelnoMex.BelvoVio.Client.Querys;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Domain.Client.Matter.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Queries
{
    public class LookupMatterSummary : UserQry<RvMatterSummary>
    {
        public int MatterId { get; set; }
        
        public LookupMatterSummary(string tenant, string userName, int matterId) : base(tenant, userName)
        {
            MatterId = matterId;
        }

        /// <summary>
        /// With no arguments, the tenant and user name are null and MatterId keeps its default of
        /// zero until set.
        /// </summary>
        public LookupMatterSummary() : base(null, null)
        {
        }
    }

    public class LookupMatterSummaryBrief : UserQry<RvMatterSummaryBrief>
    {
        public int MatterId { get; set; }

        public LookupMatterSummaryBrief(string tenant, string userName, int matterId)
            : base(tenant, userName)
        {
            MatterId = matterId;
        }

        public LookupMatterSummaryBrief()
            : base(null, null)
        {
        }
    }
}
