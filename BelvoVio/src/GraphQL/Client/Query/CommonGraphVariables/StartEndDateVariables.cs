/*
 * Date-range arguments; both are value types, so both are always sent, unset ones as
 * DateTime.MinValue.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using System;

namespace BelvoVio.GraphQL.Client.Query.CommonGraphVariables
{
   public class StartEndDateVariables : GenericParams
   {
      public DateTime StartDate { get; set; }
      public DateTime EndDate { get; set; }
   }
}
