/*
 * Contract for a matter's financial figures: trust, controlled money, disbursements, services,
 * debtors, invoicing, time fees and cost recoveries. Several figures are split into ex-tax and tax
 * parts, and a few are given with tax included. Every decimal is nullable, so an unknown figure
 * can stay null instead of reading as zero.
 */
using System;
using System.ComponentModel.DataAnnotations;

using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client;
using MelnoMex.BelvoVio.Interfaces.Data.Read;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    public interface IRvdMatterFinancial
        : Read.IRvMatterFinancial
    {
        /// <summary>
        /// Every decimal here has a setter, so the figures can be assigned one at a time.
        /// </summary>
        Decimal? TrustDeposit { get; set; }
        Decimal? TrustWithdrawls { get; set; }
        Decimal? TrustBalance { get; set; }
        Decimal? TrustinvestmentsBalance { get; set; }
        Decimal? ControlledMoneyBalance { get; set; }
        Decimal? DisbursementsBalance { get; set; }
        Decimal? ServicesTotalDebits { get; set; }
        Decimal? ServicesTotalCredits { get; set; }
        Decimal? ServicesBalance { get; set; }
        Decimal? DebtorsBalanceIncTax { get; set; }
        Decimal? InvoicedIncTax { get; set; }
        Decimal? CostRecoveriesUnbilledIncTax { get; set; }
        Decimal? TimeFeesUnbilledExTax { get; set; }
        Decimal? TimeFeesUnbilledTax { get; set; }
        Decimal? TimeFeesBilledExTax { get; set; }
        Decimal? TimeFeesBilledTax { get; set; }
        Decimal? AnticipatedDisbursementsUnbilledExTax { get; set; }
        Decimal? AnticipatedDisbursementsUnbilledTax { get; set; }
        Decimal? DisbursementsUnbilledExTax { get; set; }
        Decimal? DisbursementsUnbilledTax { get; set; }
        Decimal? CostRecoveryBilledExTax { get; set; }
        Decimal? CostRecoveryBilledTax { get; set; }
        /// <summary>
        /// Unlike the decimals above, these two have no setter in this contract.
        /// </summary>
        string BillingMethod { get; }
        DateTime? CostAgreementReceived { get; }
    }
}
