/*
 * Wraps a sequence of TimesheetSummary items, exposed through the Summaries property.
 */
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class TimesheetSummaries : GraphObject
    {
        public IEnumerable<TimesheetSummary> Summaries { get; set; }
    }
}
