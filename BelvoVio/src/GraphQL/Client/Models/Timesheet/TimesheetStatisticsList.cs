/*
 * Holds the same item type as TimesheetStatistics, so the two wrappers differ only in the name of
 * the list property.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using System.Collections.Generic;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class TimesheetStatisticsList : GraphObject
    {
        public IEnumerable<TimesheetStatistic> TimesheetStatistics { get; set; }
    }
}
