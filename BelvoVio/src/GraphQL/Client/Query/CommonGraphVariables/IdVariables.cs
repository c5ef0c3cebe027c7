/*
 * Supplies one id argument, always sent since an int is never null.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query.CommonGraphVariables
{
   public class IdVariables : GenericParams
   {
      public int Id { get; set; }
   }
}
