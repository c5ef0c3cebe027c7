/*
 * Query for timeslips in an optional date range, filtered by one of the options below, returning
 * the slips wrapped in a continuation with a paging token passed in.
 */
using BelvoVio.GraphQL.App;

namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries
{
    using System;
    using System.Linq;

    using MelnoMex.Interfaces.Client.Reactive;
    using MelnoMex.BelvoVio.Client.Querys;
    using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;
    public class LookupTimeslips
	: UserQry<Continuation<RvTimeslip[]>>
    {
        public DateTime? From { get; private set; }
        public DateTime? To { get; private set; }
        /// <summary>
        /// All is the default filter in the constructors, but being nullable, Filter is still null
        /// after the parameterless constructor or when null is passed.
        /// </summary>
        public FilterOptions? Filter { get; private set; }

        public ContinuationToken Paging { get; private set; }

        public enum FilterOptions
        {
            All,
            Incomplete,
            NotSynced
        }

        public LookupTimeslips()
            :base()
        { }

        public LookupTimeslips(DateTimeOffset? from, DateTimeOffset? to = null, FilterOptions? filterOptions = FilterOptions.All, ContinuationToken paging = null)
            : this(null, null, from, to, filterOptions, paging)
        { }

        /// <summary>
        /// Unlike the shorter overload, from may be omitted here as well, leaving both bounds null.
        /// </summary>
        public LookupTimeslips(string tenant, string userName, DateTimeOffset? from = null, DateTimeOffset? to = null, FilterOptions? filterOptions = FilterOptions.All, ContinuationToken paging = null)
            : base(tenant, userName)
        {
            From = from?.DateTime;
            To = to?.DateTime;
            Filter = filterOptions;
            Paging = paging;
        }
    }
}
