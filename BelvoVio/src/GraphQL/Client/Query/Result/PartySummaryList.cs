/*
 * A page of parties: recordCount as a leaf field and parties as a list of PartySummary.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Models.Party;
using System.Collections.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
   public class PartySummaryList : GraphObject
   {
      public int RecordCount { get; set; }
      public IEnumerable<PartySummary> Parties { get; set; }
   }
}
