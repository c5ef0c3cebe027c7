/*
 * Two list shapes share RecordCount: MatterSummaryList holds MatterSummary items, and
 * MatterSummaryListFragment holds MatterLookup items.
 */
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public class MatterSummaryList : GraphObject
    {
        /// <summary>
        /// Set on its own and not computed from Matters.
        /// </summary>
        public int RecordCount { get; set; }

        public IEnumerable<MatterSummary> Matters { get; set; }
    }

    public class MatterSummaryListFragment : GraphObject
    {
        public int RecordCount { get; set; }

        public IEnumerable<MatterLookup> Matters { get; set; }
    }
}
