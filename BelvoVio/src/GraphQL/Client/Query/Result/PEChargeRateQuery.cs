/*
 * Requests pEChargeRates with optional matter and activity arguments. Either argument left null is
 * omitted, so matterId 12 alone gives "pEChargeRates (matterId: 12)".
 */
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Generic;
using System.Collections.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
   public class PEChargeRateList : GraphObject
   {
      public IEnumerable<PEChargeRate> PEChargeRate { get; set; }
   }

   public class PEChargeRateQuery : GraphQuery
   {
      public class CustomVariables : GenericParams
      {
         public int? MatterId { get; set; }
         public int? ActivityId { get; set; }
      }

      public PEChargeRateQuery(int? matterId = null, int? activityId = null)
      {
         var variables = new CustomVariables()
         {
            MatterId = matterId,
            ActivityId = activityId
         };

         AddVariables(variables);
      }

      /// <summary>
      /// new PEChargeRateQuery() binds here, not to the all-optional constructor, so no variables
      /// are attached and the field has no arguments.
      /// </summary>
      public PEChargeRateQuery()
      {
      }

      [GraphVariables(typeof(CustomVariables))]
      public PEChargeRateList PEChargeRates { get; set; }
   }
}
