/*
 * Thirteen decimal totals for a party's account: estimated costs, billed amounts, balance due,
 * four unbilled amounts, and trust deposits, withdrawals and three trust balances. Party,
 * IndividualDetailsFragment and OrganisationDetailsFragment expose it as Financials. No field is
 * computed from the others. Each total is decimal, so money avoids binary floating-point rounding.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public class Financial : GraphObject
    {
        public decimal EstimatedCosts { get; set; }

        public decimal BilledTimeAndFees { get; set; }

        public decimal BilledCostsAndPayments { get; set; }

        public decimal BalanceDue { get; set; }

        public decimal UnbilledTimeAndFees { get; set; }

        public decimal UnbilledCostRecoveries { get; set; }

        public decimal UnbilledAnticipatedPayments { get; set; }

        public decimal UnbilledOfficePayments { get; set; }

        public decimal TrustDeposits { get; set; }

        public decimal TrustWithdrawals { get; set; }

        public decimal TrustGeneralBalance { get; set; }

        public decimal TrustControlledMoneyBalance { get; set; }

        public decimal TrustInvestmentBalance { get; set; }
    }
}
