/*
 * An event carrying a full snapshot of one matter's financial figures, keyed by file number
 * through MatterDomainEvent. The rest of the amounts are plain decimals, so an unset figure reads
 * as zero rather than null. CostAgreementReceived is a plain DateTime that reads DateTime.MinValue
 * when unset. The full constructor copies each value straight into the property of the same name,
 * so a new figure needs both a property and a matching parameter.
 */
using System;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces
{
    /// <summary>
    /// The matter's financial figures. The first six amounts are optional (null when unknown).
    /// </summary>
    public class MatterFinancialsUpdatedEvent : MatterDomainEvent
    {
        /// <summary>
        /// The tax basis of these amounts is carried only in their names: billed tax, unbilled ex
        /// tax, billed ex tax, and unbilled inc tax. The type does not distinguish them.
        /// </summary>
        public decimal? TimeFeesBilledTax { get; private set; }
        public decimal? TimeFeesUnbilledExTax { get; private set; }
        public decimal? CostRecoveryBilledExTax { get; private set; }
        public decimal? CostRecoveriesUnbilledIncTax { get; private set; }
        public decimal? TrustBalance { get; private set; }
        public decimal? ControlledMoneyBalance { get; private set; }
        /// <summary>
        /// From here on nothing is nullable, so a figure the caller does not know must be passed as
        /// a concrete value such as 0, and it then cannot be told apart from a real zero.
        /// </summary>
        public decimal EstimatedCosts { get; private set; }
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
        /// A non-nullable date, so there is no way to say no agreement was received other than a
        /// sentinel value chosen by the caller.
        /// </summary>
        public DateTime CostAgreementReceived { get; private set; }

        public MatterFinancialsUpdatedEvent()
        {
        }

        /// <summary>
        /// Twenty of the parameters are decimals, many of them adjacent, so passing two in the
        /// wrong order still compiles and silently puts a figure in the wrong property. Callers
        /// must follow the declared order exactly. For example, swapping trustDeposits and
        /// trustWithdrawals would report deposits as withdrawals.
        /// </summary>
        public MatterFinancialsUpdatedEvent(string fileNumber, decimal? timeFeesBilledTax, decimal? timeFeesUnbilledExTax, decimal? costRecoveryBilledExTax, decimal? costRecoveriesUnbilledIncTax, decimal? trustBalance, decimal? controlledMoneyBalance,
            decimal estimatedCosts, string billingMethod, decimal billedTimeAndFees, decimal billedCostsAndPayments, decimal balanceDue, decimal unbilledTimeAndFees, decimal unbilledCostRecoveries,
            decimal unbilledAnticipatedPayments, decimal unbilledOfficePatments, decimal trustDeposits, decimal trustWithdrawals, decimal trustGeneralBalance, decimal trustControlledMoneyBalance,
            decimal trustInvestmentBalance, DateTime costAgreementReceived)
            : base(fileNumber)
        {
            // Each assignment takes its parameter unchanged. Nothing here computes, rounds or
            // cross-checks the figures, so BalanceDue and the trust balances are stored exactly as
            // the caller supplied them, even if they do not add up.
            TimeFeesBilledTax = timeFeesBilledTax;
            TimeFeesUnbilledExTax = timeFeesUnbilledExTax;
            CostRecoveryBilledExTax = costRecoveryBilledExTax;
            CostRecoveriesUnbilledIncTax = costRecoveriesUnbilledIncTax;
            TrustBalance = trustBalance;
            ControlledMoneyBalance = controlledMoneyBalance;
            EstimatedCosts = estimatedCosts;
            BillingMethod = billingMethod;
            BilledTimeAndFees = billedTimeAndFees;
            BilledCostsAndPayments = billedCostsAndPayments;
            BalanceDue = balanceDue;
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
