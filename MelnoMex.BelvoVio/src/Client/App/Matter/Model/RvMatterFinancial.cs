/*
 * Holds a snapshot of a matter's financial figures: decimal amounts, a billing method string and
 * an optional cost-agreement date. Every setter is private, so values are set only inside the
 * class, which here means the constructors. The parameterised constructor fills a subset of the
 * properties. The others stay at their defaults: 0 for decimals, and null for BillingMethod and
 * CostAgreementReceived after the parameterless constructor.
 */
using System;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class RvMatterFinancial
    {
        /// <summary>
        /// The parameterised constructor does not assign this property, so it stays 0; it is
        /// distinct from TrustDeposits, which the constructor does fill.
        /// </summary>
        public decimal TrustDeposit { get; private set; }

        public decimal TrustWithdrawls { get; private set; }

        public decimal TrustBalance { get; private set; }

        public decimal TrustinvestmentsBalance { get; private set; }

        public decimal ControlledMoneyBalance { get; private set; }

        public decimal DisbursementsBalance { get; private set; }

        public decimal ServicesTotalDebits { get; private set; }

        public decimal ServicesTotalCredits { get; private set; }

        public decimal ServicesBalance { get; private set; }

        public decimal DebtorsBalanceIncTax { get; private set; }

        public decimal InvoicedIncTax { get; private set; }

        public decimal CostRecoveriesUnbilledIncTax { get; private set; }

        public decimal TimeFeesUnbilledExTax { get; private set; }

        public decimal TimeFeesUnbilledTax { get; private set; }

        public decimal TimeFeesBilledExTax { get; private set; }

        public decimal TimeFeesBilledTax { get; private set; }

        public decimal AnticipatedDisbursementsUnbilledExTax { get; private set; }

        public decimal AnticipatedDisbursementsUnbilledTax { get; private set; }

        public decimal DisbursementsUnbilledExTax { get; private set; }

        public decimal DisbursementsUnbilledTax { get; private set; }

        public decimal CostRecoveryBilledExTax { get; private set; }

        public decimal CostRecoveryBilledTax { get; private set; }

        public decimal EstimatedCosts { get; private set; }

        /// <summary>
        /// The only text property, and the only reference-typed value besides the nullable date; it
        /// is null after the parameterless constructor.
        /// </summary>
        public string BillingMethod { get; private set; }

        public decimal BilledTimeAndFees { get; private set; }

        public decimal BilledCostsAndPayments { get; private set; }

        public decimal BalanceDue { get; private set; }

        public decimal UnbilledTimeAndFees { get; private set; }

        public decimal UnbilledCostRecoveries { get; private set; }

        public decimal UnbilledAnticipatedPayments { get; private set; }

        public decimal UnbilledOfficePatments { get; private set; }

        public decimal TrustDeposits { get; private set; }

        public decimal TrustWithdrawals { get; private set; }

        public decimal TrustGeneralBalance { get; private set; }

        public decimal TrustControlledMoneyBalance { get; private set; }

        public decimal TrustInvestmentBalance { get; private set; }

        /// <summary>
        /// Nullable, so it is null after the parameterless constructor. The parameterised
        /// constructor takes a non-nullable DateTime, so there it always holds a value, even
        /// default(DateTime) if a caller passes that.
        /// </summary>
        public DateTime? CostAgreementReceived { get; private set; }

        public RvMatterFinancial() { }

        /// <summary>
        /// Assigns parameters to properties by position. Many neighbouring parameters are all
        /// decimal, so passing two of them in swapped order still compiles and silently stores each
        /// amount under the other name.
        /// </summary>
        public RvMatterFinancial(decimal timeFeesBilledTax, decimal timeFeesUnbilledExTax, decimal costRecoveriesBilledExTax, decimal costRecoveriesUnbilledIncTax, decimal debtorsBalanceIncTax, decimal trustBalance, decimal controlledMoneyBalance, decimal estimatedCosts, string billingMethod, decimal billedTimeAndFees, decimal billedCostsAndPayments, decimal balanceDue, decimal unbilledTimeAndFees, decimal unbilledCostRecoveries, decimal unbilledAnticipatedPayments, decimal unbilledOfficePatments, decimal trustDeposits, decimal trustWithdrawals, decimal trustGeneralBalance, decimal trustControlledMoneyBalance, decimal trustInvestmentBalance, DateTime costAgreementReceived)
        {
            TimeFeesBilledTax = timeFeesBilledTax;
            TimeFeesUnbilledExTax = timeFeesUnbilledExTax;
            // The parameter name is plural (costRecoveries) but the target property is singular
            // CostRecoveryBilledExTax; CostRecoveryBilledTax is not assigned here.
            CostRecoveryBilledExTax = costRecoveriesBilledExTax;
            CostRecoveriesUnbilledIncTax = costRecoveriesUnbilledIncTax;
            DebtorsBalanceIncTax = debtorsBalanceIncTax;
            TrustBalance = trustBalance;
            ControlledMoneyBalance = controlledMoneyBalance;
            EstimatedCosts = estimatedCosts;
            BillingMethod = billingMethod;
            BilledTimeAndFees = billedTimeAndFees;
            BilledCostsAndPayments = billedCostsAndPayments;
            BalanceDue = balanceDue;
            UnbilledTimeAndFees = unbilledTimeAndFees;
            UnbilledCostRecoveries = unbilledCostRecoveries;
            UnbilledTimeAndFees = unbilledTimeAndFees;
            UnbilledCostRecoveries = unbilledCostRecoveries;
            UnbilledAnticipatedPayments = unbilledAnticipatedPayments;
            UnbilledOfficePatments = unbilledOfficePatments;
            TrustDeposits = trustDeposits;
            TrustWithdrawals = trustWithdrawals;
            TrustGeneralBalance = trustGeneralBalance;
            TrustControlledMoneyBalance = trustControlledMoneyBalance;
            TrustInvestmentBalance = trustInvestmentBalance;
            CostAgreementReceived = costAgreementReceived;
        }
    }
}
