/*
 * Query for per-matter timesheet totals over an optional date range, answered with an array of
 * matter timeslip summaries.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries
{
    using System;
    using System.Linq;

    using MelnoMex.BelvoVio.Client.Querys;
    using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;

    public class CalculateMatterTimesheetStatistics
	: UserQry<RvMatterTimeslip[]>
    {
        public DateTime? From { get; private set; }
        public DateTime? To { get; private set; }

        public CalculateMatterTimesheetStatistics()
            : base()
        { }

        public CalculateMatterTimesheetStatistics(DateTimeOffset? from, DateTimeOffset? to = null)
            : this(null, null, from, to)
        { }

        public CalculateMatterTimesheetStatistics(string tenant, string userName, DateTimeOffset? from, DateTimeOffset? to = null)
            : base(tenant, userName)
        {
            // A missing bound stays null; a given one keeps its clock time and loses its offset
            // through DateTimeOffset.DateTime.
            From = from?.DateTime;
            To = to?.DateTime;
        }
    }
}
