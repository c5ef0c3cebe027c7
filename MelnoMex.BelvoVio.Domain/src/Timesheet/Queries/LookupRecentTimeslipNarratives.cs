/*
 * User query whose result is an array of RvRecentTimeslipNarrative. The parameterless constructor
 * passes null for both tenant and user name.
 */
using MelnoMex.BelvoVio.Client.Querys;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;
using MelnoMex.BelvoVio.Domain.Data.Querys;

namespace MelnoMex.BelvoVio.Domain.Timesheet.Queries
{
    public class LookupRecentTimeslipNarratives : UserQry<RvRecentTimeslipNarrative[]>
    {
        public LookupRecentTimeslipNarratives() : base(null, null)
        {
        }
        public LookupRecentTimeslipNarratives(string tenant, string userName) : base(tenant, userName)
        {
        }
    }
}
