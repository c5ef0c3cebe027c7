/*
 * Read-only money figures, all nullable decimals, so any figure may be absent. They cover trust,
 * controlled money, disbursements, services, debtors, time fees and cost recoveries, plus a
 * billing method and a cost agreement date.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Interfaces.Data.Read
{
	/// <summary>
	/// Matter payments and ledger information.
	/// </summary>
    public interface IRvMatterFinancial 
	{
        #region Model
		
	
		
		  decimal ? TrustDeposit { get; }

		
		
		  decimal ? TrustWithdrawls { get; }

		
		
		  decimal ? TrustBalance { get; }

		
		
		  decimal ? TrustinvestmentsBalance { get; }

		
		
		  decimal ? ControlledMoneyBalance { get; }

		
		
		  decimal ? DisbursementsBalance { get; }

		
		
		  decimal ? ServicesTotalDebits { get; }

		
		
		  decimal ? ServicesTotalCredits { get; }

		
		
		  /// <summary>
		  /// The balance is a separate member, and nothing here derives it from the debit and
		  /// credit totals, so an implementation supplies all three values.
		  /// </summary>
		  decimal ? ServicesBalance { get; }

		
		
		  decimal ? DebtorsBalanceIncTax { get; }

		
		
		  decimal ? InvoicedIncTax { get; }

		
		
		  decimal ? CostRecoveriesUnbilledIncTax { get; }

		
		
		  decimal ? TimeFeesUnbilledExTax { get; }

		
		
		  decimal ? TimeFeesUnbilledTax { get; }

		
		
		  decimal ? TimeFeesBilledExTax { get; }

		
		
		  decimal ? TimeFeesBilledTax { get; }

		
		
		  decimal ? AnticipatedDisbursementsUnbilledExTax { get; }

		
		
		  decimal ? AnticipatedDisbursementsUnbilledTax { get; }

		
		
		  decimal ? DisbursementsUnbilledExTax { get; }

		
		
		  decimal ? DisbursementsUnbilledTax { get; }

		
		
		  decimal ? CostRecoveryBilledExTax { get; }

		
		
		  decimal ? CostRecoveryBilledTax { get; }

		
		
        /// <summary>
        /// This is the one string member, capped at 100 characters; it has no Required attribute,
        /// so it may be null.
        /// </summary>
        [StringLength(100)]
        		string BillingMethod { get; }

		
		
		  DateTime ? CostAgreementReceived { get; }

		
		#endregion		

     }   
}
