/*
 * Groups MatterTimesheetStatistic rows in the MatterStatistics sequence, which stays null until
 * assigned.
 */
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class MatterTimesheetStatistics : GraphObject
    {
        public IEnumerable<MatterTimesheetStatistic> MatterStatistics { get; set; }
    }
}
