/*
 * Raw charge rate: Id, text and money amount; ChargeRate's constructor copies these into Id,
 * Description and Rate.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class PEChargeRate : GraphObject
    {
        public int? Id { get; set; }
        public string StringValue { get; set; }
        public decimal? MoneyValue { get; set; }
    }
}
