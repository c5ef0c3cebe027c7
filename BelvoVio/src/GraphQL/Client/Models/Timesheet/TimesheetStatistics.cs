/*
 * Holds TimesheetStatistic items under Statistic. TimesheetStatisticsList holds the same item type
 * under another property name.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using System.Collections.Generic;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class TimesheetStatistics : GraphObject
    {
        public IEnumerable<TimesheetStatistic> Statistic { get; set; }
    }
}
