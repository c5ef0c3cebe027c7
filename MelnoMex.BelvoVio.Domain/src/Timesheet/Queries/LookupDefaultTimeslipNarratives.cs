using MelnoMex.BelvoVio.Client.Querys;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;

namespace MelnoMex.BelvoVio.Domain.Timesheet.Queries
{
    /// <summary>
    /// The narratives the firm offers as defaults for new timeslips.
    /// </summary>
    public class LookupDefaultTimeslipNarratives : UserQry<RvDefaultTimeslipNarrative[]>
    {
        public LookupDefaultTimeslipNarratives() : base(null, null)
        {
        }

        public LookupDefaultTimeslipNarratives(string tenant, string userName) : base(tenant, userName)
        {
        }
    }
}
