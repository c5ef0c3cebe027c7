/*
 * Requests chargeCodes, whose ChargeRateList holds the chargeCode list of ChargeRate items, with
 * no arguments.
 */
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Generic;
using System.Collections.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{ 
   public class ChargeRateList : GraphObject
   {
      public IEnumerable<ChargeRate> ChargeCode { get; set; }
   }

   public class ChargeRateQuery : GraphQuery
   {
      public ChargeRateList ChargeCodes { get; set; }
   }
}
