/*
 * Wraps a sequence of TimeslipSummary items under the TimeslipSummaries property.
 */
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class TimeslipSummaryList : GraphObject
    {
        public IEnumerable<TimeslipSummary> TimeslipSummaries { get; set; }
    }
}
