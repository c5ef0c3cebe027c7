using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
	/// <summary>
	/// Party Stats Page Model
	/// </summary>
	/// <seealso cref="OutputViewModel" />
	/// <seealso cref="IViewModelWithCfg{PartyDetailsCfg}" />
	public class PartyStatsPageModel : OutputViewModel, IViewModelWithCfg<PartyDetailsCfg>
	{
		private int _nameId;
		private Financial _financials;
		private int _currentMatters;

		private string _debtorsBalance;
		private string _trustBalance;
		private string _unbilledTimeFees;
		private string _unbilledDisbursements;
		private string _estimatedCosts;
		private string _currencySymbol;

		/// <summary>
		/// Gets or sets the name identifier.
		/// </summary>
		public int NameId
		{
			get
			{
				return _nameId;
			}
			set
			{
				// The equality guard keeps bound views from being notified when the value has not
				// changed.
				if (_nameId == value)
				{
					return;
				}

				_nameId = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the financials.
		/// </summary>
		public Financial Financials
		{
			get
			{
				return _financials;
			}
			set
			{
				// The guard skips the change notification when the same financials are assigned
				// again.
				if (Equals(_financials, value))
				{
					return;
				}

				_financials = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the current matters.
		/// </summary>
		public int CurrentMatters
		{
			get
			{
				return _currentMatters;
			}
			set
			{
				if (_currentMatters == value)
				{
					return;
				}

				_currentMatters = value;
				OnPropertyChanged();
			}
		}

		#region Binding Properties

		/// <summary>
		/// Gets or sets the debtors balance.
		/// </summary>
		public string DebtorsBalance
		{
			get
			{
				return _debtorsBalance;
			}
			set
			{
				if (string.Equals(_debtorsBalance, value))
				{
					return;
				}

				_debtorsBalance = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the trust balance.
		/// </summary>
		public string TrustBalance
		{
			get
			{
				return _trustBalance;
			}
			set
			{
				if (string.Equals(_trustBalance, value))
				{
					return;
				}

				_trustBalance = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the unbilled time fees.
		/// </summary>
		public string UnbilledTimeFees
		{
			get
			{
				return _unbilledTimeFees;
			}
			set
			{
				if (string.Equals(_unbilledTimeFees, value))
				{
					return;
				}

				_unbilledTimeFees = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the unbilled disbursements.
		/// </summary>
		public string UnbilledDisbursements
		{
			get
			{
				return _unbilledDisbursements;
			}
			set
			{
				if (string.Equals(_unbilledDisbursements, value))
				{
					return;
				}

				_unbilledDisbursements = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the estimated costs.
		/// </summary>
		public string EstimatedCosts
		{
			get
			{
				return _estimatedCosts;
			}
			set
			{
				if (string.Equals(_estimatedCosts, value))
				{
					return;
				}

				_estimatedCosts = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the currency symbol.
		/// </summary>
		public string CurrencySymbol
		{
			get
			{
				return _currencySymbol;
			}
			set
			{
				if (string.Equals(_currencySymbol, value))
				{
					return;
				}

				_currencySymbol = value;
				OnPropertyChanged();
			}
		}
		#endregion



        /// <summary>
        /// Initializes a new instance of the <see cref="PartyStatsPageModel" /> class.
        /// </summary>
        public PartyStatsPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            // The symbol is fixed at construction, so every amount formatted later uses it.
            CurrencySymbol = AppConst.CurrencySymbol;
        }

		/// <summary>
		/// Configures the specified CFG.
		/// </summary>
		/// <param name="cfg">The CFG.</param>
		public void Configure(PartyDetailsCfg cfg)
		{
			// Configure has to run before Show, because Show only subscribes when NameId is
			// non-zero.
			NameId = cfg.NameId;
		}

		/// <summary>
		/// Swaps to tab.
		/// </summary>
		public void SwapToTab()
		{
			// set page to switch to
			_publish(new NavigationEvent { ToPage = nameof(PartyStatsPageModel) });

            // send usage data to azure
            Analytics.TrackEvent("View Party Stats",new Dictionary<string, string>{{"Tenant",_app.User.TenantId}});

        }

		/// <summary>
		/// Overrideable method that initilizes barbone UI when called, binds UI elements to viewModel properties & reacts to the viewModels events.
		/// </summary>
		/// <returns>A disposable object that controls when the viewModel should stop reacting to the corresponding UIPage's events and events in your viewModel.</returns>
		public override IDisposable Show()
		{
			//Catch all disposables into a composite disposable
			var viewAttachedDisposables = new System.Reactive.Disposables.CompositeDisposable();

			// With NameId still 0 no subscriptions are made, and the page shows without figures.
			if (NameId != 0)
			{
				_app.Party
					.GetNameSubscription(NameId)
					.UpdateUIWith(m =>
					{
						// A null result is skipped, so the previously shown figures stay on
						// screen.
						if (m == null)
						{
							return;
						}

						// Financials is assigned first because the formatted strings below read it
						// through the property.
						Financials = m.Financials;
						// Loading is cleared as soon as the first non-null result arrives, before
						// the strings are built.
						IsLoading = false;

						// N0 formats with group separators and no decimal places, using the
						// current culture, and the symbol is prefixed with no space.
						DebtorsBalance = $"{CurrencySymbol}{Financials.BalanceDue.ToString("N0")}";
						TrustBalance = $"{CurrencySymbol}{Financials.TrustGeneralBalance.ToString("N0")}";
						UnbilledTimeFees = $"{CurrencySymbol}{Financials.UnbilledTimeAndFees.ToString("N0")}";
						// Disbursements shown are the sum of anticipated and office payments, so
						// 1200 and 300 display as "$1,500" when the symbol is "$".
						UnbilledDisbursements = $"{CurrencySymbol}{(Financials.UnbilledAnticipatedPayments + Financials.UnbilledOfficePayments).ToString("N0")}";
						EstimatedCosts = $"{CurrencySymbol}{Financials.EstimatedCosts.ToString("N0")}";
					})
					.Until(OnError)
					.DisposedBy(viewAttachedDisposables);

				// The party subscription carries several query types, and only the matters master
				// query sets the matter count.
				_app.Party.PartySubscription
					.Where(s => s is PartyMattersMasterQuery)
					.UpdateUIWith(s =>
					{
						var o = s as PartyMattersMasterQuery;
						// The current matter count comes from the record count of the party's
						// matters.
						CurrentMatters = o.Partydetails.Matters.RecordCount;

					})
					.Until(OnError)
					.DisposedBy(viewAttachedDisposables);

				// Asked for now that it is listened for: the Matters tab's answer may have come
				// before this tab was shown.
				_app.Party.GetMatterList(new GraphQL.Client.Commands.LookupMatterList(nameId: NameId), new ContinuationToken());
			}
			viewAttachedDisposables.Add(base.Show());
			return viewAttachedDisposables;
		}
	}
}
