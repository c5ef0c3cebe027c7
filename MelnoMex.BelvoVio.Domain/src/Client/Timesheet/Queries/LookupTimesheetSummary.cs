/*
 * Query for timesheet summaries from a required start date to an optional end, filtered with the
 * timeslip filter options and carrying a continuation token. Constructors without tenant and user
 * name pass null for both; the filter defaults to All and the token to null.
 */
using BelvoVio.GraphQL.App;

namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries
{
    using System;
    using System.Linq;

    using MelnoMex.Interfaces.Client.Reactive;
    using MelnoMex.BelvoVio.Client.Querys;
    using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;
    public class LookupTimesheetSummary
	: UserQry<RvTimesheetSummary[]>
    {
        /// <summary>
        /// Non-nullable, unlike LookupTimeslips.From, so the parameterless constructor leaves it at
        /// DateTime's default value.
        /// </summary>
        public DateTime From { get; private set; }
        public DateTime? To { get; private set; }

        public int? PageNo { get; private set; }
        public int? PageSize { get; private set; }

        public ContinuationToken Continuation { get; private set; }
        /// <summary>
        /// All is the enum's zero value, so it is also what the parameterless constructor leaves
        /// here.
        /// </summary>
        public LookupTimeslips.FilterOptions Filter { get; private set; }

        public LookupTimesheetSummary()
            : base()
        { }

        public LookupTimesheetSummary(DateTimeOffset from, DateTimeOffset? to = null, LookupTimeslips.FilterOptions filter = LookupTimeslips.FilterOptions.All, ContinuationToken continuation = null)
            : this(null, null, from, to, filter, continuation)
        { }

        public LookupTimesheetSummary(string tenant, string userName, DateTimeOffset from, DateTimeOffset? to = null, LookupTimeslips.FilterOptions filter = LookupTimeslips.FilterOptions.All, ContinuationToken continuation = null)
            : base(tenant, userName)
        {
            From = from.DateTime;
            To = to?.DateTime;
            Filter = filter;
            Continuation = continuation;
        }
    }
}
