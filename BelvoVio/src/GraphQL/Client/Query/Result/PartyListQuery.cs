/*
 * Requests a page of parties. The full constructor attaches Variables, rendering partySummaryList
 * with first, offset, filter and typeFilter arguments; a null filter is dropped.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.CommonGraphVariables;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Models.Matter;

namespace BelvoVio.GraphQL.Client.Query.Result
{
   public class PartyListQuery : GraphQuery
   {
      public PartyListQuery()
      {
      }

      public PartyListQuery(int index, int pageSize, string filter, FilterOptionsType type)
      {
         var list = new Variables(index, pageSize, filter, type)
         {
            TypeFilter = type
         };

         this.AddVariables(list);
      }

      [GraphVariables(typeof(Variables))]
      public PartySummaryList PartySummaryList { get; set; }

      public class Variables : ListVariables
      {
         /// <summary>
         /// index is an item offset, not a page number, so index 20 and pageSize 10 send offset:
         /// 20, first: 10. typeFilter goes as the unquoted enum name.
         /// </summary>
         public Variables(int index, int pageSize, string filter, FilterOptionsType type)
               : base(filter, index, pageSize)
         {
            TypeFilter = type;
         }

         public FilterOptionsType TypeFilter { get; set; }
      }
   }
}
