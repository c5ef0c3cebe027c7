/*
 * Query for timesheet statistics over an optional date range, answered with an array of statistic
 * records; when only the start is given, To stays null.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries
{
    using System;
    using System.Linq;

    using MelnoMex.BelvoVio.Client.Querys;
    using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;

    public class CalculateTimesheetStatistics
	: UserQry<RvTimesheetStatistic[]>
    {
        public DateTime? From { get; private set; }
        public DateTime? To { get; private set; }

        public int? PageNo { get; private set; }
        public int? PageSize { get; private set; }

        public CalculateTimesheetStatistics()
            : base()
        { }

        public CalculateTimesheetStatistics(DateTimeOffset? from, DateTimeOffset? to = null)
            : this(null, null, from, to)
        { }

        public CalculateTimesheetStatistics(string tenant, string userName, DateTimeOffset? from, DateTimeOffset? to = null)
            : base(tenant, userName)
        {
            // Each bound drops its offset via DateTimeOffset.DateTime, so 17:00 at -05:00 is sent
            // as plain 17:00.
            From = from?.DateTime;
            To = to?.DateTime;
        }
    }
}
