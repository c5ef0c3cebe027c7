/*
 * A user query for one page of matter summaries, answered as a Continuation of a RvMatterSummary
 * array. Besides a text filter and a name key, it carries three enum choices: which matters to
 * look up, which status to show and the sort sequence. The constructors set different defaults, so
 * the one a caller picks decides the lookup unless the properties are set afterwards. No
 * constructor sets NameKey.
 */
using MelnoMex.Interfaces.Client.Reactive;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.Querys;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;
using BelvoVio.GraphQL.App;

namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries
{
    public class LookupMatterSummaries : UserQry<Continuation<RvMatterSummary[]>>
    {
        public string Filter { get; set; }
        public string NameKey { get; set; }
        public FilterOptionsType LookupType { get; set; }
        public FilterOptionsStatus Show { get; set; }
        public SequenceOptions Sequence { get; set; }
        public ContinuationToken Continuation { get; set; }

        public enum FilterOptionsStatus
        {
            All,
            Current,
            Complete
        }

        public enum FilterOptionsType
        {
            All,
            Recent,
            Favourite
        }

        public enum SequenceOptions
        {
            LastUpdated, FileNumber, RecentAccess
        }
            
            
        /// <summary>
        /// Leaves every enum at its first member: All lookup, All status and LastUpdated order.
        /// </summary>
        public LookupMatterSummaries()
            : base(null, null)
        {
        }

        /// <summary>
        /// Defaults to current matters of every lookup type, ordered by LastUpdated.
        /// </summary>
        public LookupMatterSummaries(string tenant, string userName, string filter = null, ContinuationToken continuation = null)
            : base(tenant, userName)
        {
            Filter = filter;
            Show = FilterOptionsStatus.Current;
            LookupType = FilterOptionsType.All;
            Sequence = SequenceOptions.LastUpdated;
            Continuation = continuation;
        }

        /// <summary>
        /// Leaves Filter null and defaults the lookup type to Recent, where the tenant constructor
        /// uses All. A bare call with no arguments binds to the parameterless constructor instead,
        /// because it matches exactly. That call gives All lookup and All status rather than Recent
        /// and Current.
        /// </summary>
        public LookupMatterSummaries(FilterOptionsType lookupType = FilterOptionsType.Recent, FilterOptionsStatus show = FilterOptionsStatus.Current, ContinuationToken continuation = null)
            : base(null, null)
        {
            Show = show;
            Sequence = SequenceOptions.LastUpdated;
            LookupType = lookupType;
            Continuation = continuation;
        }

        /// <summary>
        /// Chains to the tenant constructor for filter and continuation, then replaces the Show and
        /// LookupType values that constructor set.
        /// </summary>
        public LookupMatterSummaries(string tenant, string userName, string filter, FilterOptionsType lookupType, FilterOptionsStatus show = FilterOptionsStatus.Current, ContinuationToken continuation = null)
            : this(tenant, userName, filter, continuation)
        {
            Show = show;
            LookupType = lookupType;
        }

        public LookupMatterSummaries(string filter, FilterOptionsType lookupType, FilterOptionsStatus show = FilterOptionsStatus.Current, ContinuationToken continuation = null)
            : this((string)null, null, filter, continuation)
        {
            Show = show;
            LookupType = lookupType;
        }
    }

    
}
