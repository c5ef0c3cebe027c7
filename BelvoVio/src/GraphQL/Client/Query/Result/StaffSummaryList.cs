/*
 * Page of staff summaries returned by a staff list query, together with a RecordCount field.
 */
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
    public class StaffSummaryList : GraphObject
    {
        public int RecordCount { get; set; }
        public IEnumerable<StaffSummary> Staff { get; set; }
    }
}
