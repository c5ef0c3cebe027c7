/*
 * Requests appUser together with a limited matterSummaryList. The constructor always attaches
 * Variables with First 2, rendered as "matterSummaryList (first: 2)".
 */
using BelvoVio.GraphQL.Client.Models.User;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
   public class ConnectAppUserQuery : GraphQuery
   {
      public ConnectAppUserQuery()
      {
         var variables = new Variables { First = 2 };
         this.AddVariables(variables);
      }

      [GraphVariables(typeof(Variables))]
      public MatterSummaryList MatterSummaryList { get; set; }

      public AdminStatus AppUser { get; set; }

      public class Variables : GenericParams
      {
         public int First { get; set; }
      }
   }
}
