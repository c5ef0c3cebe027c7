/*
 * Requests one matter's documents. The id constructor attaches IdVariables for "matter (id: N)",
 * while the continuation token and both filters are passed to MatterDocumentFragment.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.CommonGraphVariables;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;

namespace BelvoVio.GraphQL.Client.Query.Result
{
   public class MatterDocumentQuery : GraphQuery
   {
      public MatterDocumentQuery()
      {
      }

      public MatterDocumentQuery(int matterId, ContinuationToken continuation, string filter = null,
         string typeFilter = null)
      {
         var idVariables = new IdVariables { Id = matterId };

         AddVariables(idVariables);

         Matter = new MatterDocumentFragment(continuation, filter, typeFilter);
      }

      [GraphVariables(typeof(IdVariables))]
      public MatterDocumentFragment Matter { get; set; }
   }
}
