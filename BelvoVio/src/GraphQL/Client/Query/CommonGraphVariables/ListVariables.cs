/*
 * Paging and filter arguments. The constructor maps index to offset and pageSize to first, so
 * index 20 and pageSize 10 give offset: 20, first: 10. Null values, including an absent filter,
 * are left out of the arguments.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query.CommonGraphVariables
{
   public class PagingVariables : GenericParams
   {
      public PagingVariables(int? index = null, int? pageSize = null)
      {
         First = pageSize;
         Offset = index;
      }

      public int? First { get; set; }
      public int? Offset { get; set; }
   }

   public class ListVariables : PagingVariables
   {
      public ListVariables(string filter = null, int? index = null, int? pageSize = null)
         : base(index, pageSize)
      {
         Filter = filter;
      }

      public string Filter { get; set; }
   }
}
