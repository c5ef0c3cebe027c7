/*
 * Charge rate that starts either empty or as a copy of a PEChargeRate, with StringValue copied
 * into Description and MoneyValue into Rate.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class ChargeRate : GraphObject
    {
        public int? Id { get; set; }
        public string Description { get; set; }

        public decimal? Rate { get; set; }

        public ChargeRate()
        {

        }

        /// <summary>
        /// A null rate throws NullReferenceException on the first member read.
        /// </summary>
        public ChargeRate(PEChargeRate rate)
        {
            Id = rate.Id;
            Description = rate.StringValue;
            Rate = rate.MoneyValue;
        }
    }
}
