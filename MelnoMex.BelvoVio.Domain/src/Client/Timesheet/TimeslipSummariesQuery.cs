/*
 * Holds the criteria for a timeslip summaries lookup: an optional date range plus filter options,
 * which the constructor sets to FilterOptions.All.
 */
using System;
using static MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries.LookupTimeslips;

namespace MelnoMex.BelvoVio.Domain.Client.Timesheet
{
    public class TimeslipSummariesQuery
    {
        public DateTimeOffset? From { get; set; }

        public DateTimeOffset? To { get; set; }

        public FilterOptions Options { get; set; }

        public TimeslipSummariesQuery()
        {
            Options = FilterOptions.All;
        }
    }
}
