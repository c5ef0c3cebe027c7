/*
 * Backs a page showing one matter's header details and financial figures. Configure copies the
 * header fields, client initials and a category colour from the passed summary and stores the
 * matter id. WillAppear then builds the phone and email commands and subscribes to the matter by
 * that id. Each non-null matter it receives fills the currency-formatted figures and the
 * fees-versus-estimate chart. Configure has to run first: with MatterId still 0, WillAppear only
 * builds the commands, nothing loads and IsLoading stays true. The subscription is disposed
 * through OnHide.
 */
using System;
using System.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Common.Client.Reactions.Commanding;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Timesheet.PhoneCallTimer;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Query.Result;
using BelvoVio.Helpers;
using Xamarin.Forms;
using OxyPlot.Axes;
using OxyPlot.Xamarin.Forms;
using OxyPlot;
using OxyPlot.Series;
using BelvoVio.Controls;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
	public class MatterSummaryPageModel : OutputViewModel, IViewModelWithCfg<MatterDetailsCfg>
	{
		bool _isInprotech;
		/// <summary>
		/// Set to true only in Configure when the sync system id is 1, and otherwise left as it is.
		/// </summary>
		public bool IsInprotech { get { return _isInprotech; } set { if (_isInprotech == value) return; _isInprotech = value; OnPropertyChanged(); } }

        Color _typeColor;

        public Color TypeColor
        {
            get => _typeColor;
            set
            {
                if (Equals(_typeColor, value))
                {
                    return;
                }

                _typeColor = value;
                OnPropertyChanged();
            }
        }

		string _typeOrProperty;
		/// <summary>
		/// Holds the property label for matters synced from system 1 and the matter type for all
		/// others.
		/// </summary>
		public string TypeOrProperty  { get { return _typeOrProperty; } set { if (string.Equals(_typeOrProperty, value)) return; _typeOrProperty = value; OnPropertyChanged(); } }

        string _inprotechType;
        public string InprotechType { get { return _inprotechType; } set { if (string.Equals(_inprotechType, value)) return; _inprotechType = value; OnPropertyChanged(); } }
		string _title;
		public string Title { get { return _title; } set { if (string.Equals(_title, value)) return; _title = value; OnPropertyChanged(); } }
		string _clientName;
		public string ClientName { get { return _clientName; } set { if (string.Equals(_clientName, value)) return; _clientName = value; OnPropertyChanged(); } }
		string _initials;
		public string Initials { get { return _initials; } set { if (string.Equals(_initials, value)) return; _initials = value; OnPropertyChanged(); } }

		string _currencySymbol;
		public string CurrencySymbol { get { return _currencySymbol; } set { if (string.Equals(_currencySymbol, value)) return; _currencySymbol = value; OnPropertyChanged(); } }

		string _debtorsBalance;
		/// <summary>
		/// These financial strings are already formatted for display: currency symbol first, then
		/// the amount rounded to no decimals with group separators.
		/// </summary>
		public string DebtorsBalance { get { return _debtorsBalance; } set { if (string.Equals(_debtorsBalance, value)) return; _debtorsBalance = value; OnPropertyChanged(); } }

		string _trustBalance;
		public string TrustBalance { get { return _trustBalance; } set { if (string.Equals(_trustBalance, value)) return; _trustBalance = value; OnPropertyChanged(); } }

		string _unbilledTimeFees;
		public string UnbilledTimeFees { get { return _unbilledTimeFees; } set { if (string.Equals(_unbilledTimeFees, value)) return; _unbilledTimeFees = value; OnPropertyChanged(); } }

		string _unbilledDisbursements;
		public string UnbilledDisbursements { get { return _unbilledDisbursements; } set { if (string.Equals(_unbilledDisbursements, value)) return; _unbilledDisbursements = value; OnPropertyChanged(); } }

		string _billedTimeFees;
		public string BilledTimeFees { get { return _billedTimeFees; } set { if (string.Equals(_billedTimeFees, value)) return; _billedTimeFees = value; OnPropertyChanged(); } }

		string _billedDisbursements;
		public string BilledDisbursements { get { return _billedDisbursements; } set { if (string.Equals(_billedDisbursements, value)) return; _billedDisbursements = value; OnPropertyChanged(); } }

		string _estimatedCosts;
		public string EstimatedCosts { get { return _estimatedCosts; } set { if (string.Equals(_estimatedCosts, value)) return; _estimatedCosts = value; OnPropertyChanged(); } }

		string _costAgreementReceieved;
		/// <summary>
		/// Either a "dd MMM yyyy" date or an empty string when no agreement date is set.
		/// </summary>
		public string CostAgreementReceieved { get { return _costAgreementReceieved; } set { if (string.Equals(_costAgreementReceieved, value)) return; _costAgreementReceieved = value; OnPropertyChanged(); } }

		Matter _matter;
		public Matter Matter { get { return _matter; } set { if (Equals(_matter, value)) return; _matter = value; OnPropertyChanged(); } }

		MatterFinancial _financial;
		public MatterFinancial Financial { get { return _financial; } set { if (Equals(_financial, value)) return; _financial = value; OnPropertyChanged(); } }

        MatterSummary _summary;
        public MatterSummary Summary { get { return _summary; } set { if (Equals(_summary, value)) return; _summary = value; OnPropertyChanged(); } }

		PlotModel _graph;

		public PlotModel Graph { get { return _graph; } set { if (Equals(_graph, value)) return; _graph = value; OnPropertyChanged(); } }

		int _matterId;
		public int MatterId { get { return _matterId; } set { if (_matterId == value) return; _matterId = value; OnPropertyChanged(); } }

		bool _showFinancials;
		public bool ShowFinancials { get { return _showFinancials; } set { if (_showFinancials == value) return; _showFinancials = value; OnPropertyChanged(); } }
		bool _showStaff;
		public bool ShowStaff { get { return _showStaff; } set { if (_showStaff == value) return; _showStaff = value; OnPropertyChanged(); } }

		bool _overEstimate;
		/// <summary>
		/// EstimateColor is computed from this flag, so its change is raised here too or the bound
		/// colour would go stale.
		/// </summary>
		public bool OverEstimate { get { return _overEstimate; } set { if (_overEstimate == value) return; _overEstimate = value; OnPropertyChanged(nameof(EstimateColor)); OnPropertyChanged(); } }

        public Color EstimateColor => OverEstimate ? Color.Red : Color.Black;

		public ICommand PhoneCommand
		{
			get { return _phoneCommand; }
			set
			{
				if (Equals(_phoneCommand, value))
				{
					return;
				}

				_phoneCommand = value;
				OnPropertyChanged();
			}
		}

		public ICommand EmailCommand
		{
			get { return _emailCommand; }
			set
			{
				if (Equals(_emailCommand, value))
				{
					return;
				}

				_emailCommand = value;
				OnPropertyChanged();
			}
		}

		public MatterSummaryPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
		{
			PageTitle = "Financials";
		}

		public void Configure(MatterDetailsCfg cfg)
		{
			// The id stored here is what WillAppear subscribes with.
			MatterId = cfg.MatterSummary.Id;
			CurrencySymbol = AppConst.CurrencySymbol;
			Summary = cfg.MatterSummary;
			Initials = "";
			// Initials are built by splitting the client name on space, slash and hyphen and
			// dropping empty pieces and exact-case "Mr", "Ms" and "Mrs". The first character of
			// each remaining piece is kept unless it is lowercase. "Mr John Smith-Jones" yields
			// "JSJ", "van Dyk" yields "D", and a leading digit counts as not lowercase.
			cfg.MatterSummary.Client.Split(' ', '/', '-')
							.Where(s => s != "Mr"
							&& s != "Ms"
							&& s != "Mrs"
							&& s != "")
							.Select(s => !char.IsLower(s[0]) ? s[0] : ' ')
							.Where(s => s != ' ')
							.ForEach(s => { Initials += s.ToString(); });

			// Only the first two letters are kept, so "JSJ" becomes "JS".
			if (Initials.Length > 2)
			{
				Initials = Initials.Substring(0, 2);
			}

			var matterClr = AppConst.MatterColors;
					
			// The category hash is taken modulo the palette length and then made positive with
			// Math.Abs, which keeps the index between 0 and Length-1 even for a negative hash. A
			// null category uses index 0.
			TypeColor = matterClr[Math.Abs((cfg.MatterSummary.MatterCategory?.CalculateHash() ?? 0) % AppConst.MatterColors.Length)];
					
			// The null-conditional call with "== true" treats a missing sync system id as not
			// equal to 1.
			if (cfg.MatterSummary.SyncSystemID?.Equals(1) == true)
			{
				IsInprotech = true;
				TypeOrProperty = cfg.MatterSummary.PropertyLabel;
				InprotechType = cfg.MatterSummary.MatterType;
			}
			else 
			{
				TypeOrProperty = cfg.MatterSummary.MatterType;
			}

			Title = cfg.MatterSummary.Title;
			ClientName = cfg.MatterSummary.Client;
			// Stays true until the subscription delivers a non-null matter.
			IsLoading = true;
		}

		public void SwapToTab()
		{
			// Announces a navigation to this page, then logs an analytics event tagged with the
			// user's tenant id.
			_publish(new NavigationEvent { ToPage = nameof(MatterSummaryPageModel) });

			var s="View Matter Summary";
			var props = new System.Collections.Generic.Dictionary<string, string> {
					{ "Tenant", _app.User.TenantId }
				};
			Analytics.TrackEvent(s, props);
			
		}

		public override void WillAppear()
		{
			IsLoading = true;
			// The command parameter is cast with "as", so a non-string parameter passes a null
			// phone number to the timer page.
			PhoneCommand = _publish.OnExecute(phoneNumber => _nav.Push<PhoneCallTimerTabbedPageModel, PhoneCallTimerTabbedPageModel.Cfg>(new PhoneCallTimerTabbedPageModel.Cfg() { PhoneNumber = phoneNumber as string, Matter = Summary }));
			EmailCommand = new Command(input =>
			{
				var email = input as string;
				// Start time is captured when the command runs, and the callback measures the time
				// worked from it.
				var startDate = DateTime.Now;
				BrowserExtensions.SendEmail(email, $"{Matter.Title} [{Matter.FileNumber}]", () =>
				{
					// In the Connect app version the email is sent but no timeslip page is opened.
					if (AppConst.AppVersion.IsConnect())
					{
						return;
					}

					// TimeWorked is the time elapsed since the command ran: started at 10:00 and
					// returned at 10:07 gives seven minutes.
					var timeslip = new TimeslipSummary
					{
						ItemDate = DateTime.Today,
						TimeWorked = DateTime.Now - startDate
					}.AssociateMatter(Summary);

					// The timeslip page opens in create mode, prefilled with the matter, the
					// default email activity and a note naming the recipient.
					_publish(_nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(new TimeslipPageModel.Cfg
					{
						Activity = _app.Settings.EmailDefaultActivity?.StringValue,
						CanEditActivity = true,
						CanChangeDate = true,
						IsCreateMode = true,
						Notes = $"Email to {email}",
						Matter = Summary,
						Timeslip = timeslip,
						ShouldToastValidationWarning = false
					}));
				});
			});

			// An id of 0 means Configure has not supplied a matter, so no subscription is made.
			if (this.MatterId == 0)
				return;
			
			// Null results are ignored, which leaves the page loading. The subscription is tied to
			// OnError and disposed when the page hides.
			_app.Matter.GetFilenumberSubscription(MatterId, OnHide).UpdateUIWith(m =>
			{

				if (m == null)
					return;
				Matter = m;
				Financial = Matter.Financials;

				if (Financial != null)
				{
					// Over-estimate requires a non-zero estimate that billed fees exceed. An
					// estimate of 5000 with 6000 billed gives true, while an estimate of 0 with
					// 6000 billed gives false.
					OverEstimate = Financial.EstimatedCosts != default(decimal) && Financial.EstimatedCosts < Financial.BilledTimeAndFees;
					// The "{1}{0}" format puts the currency symbol before the amount.
					DebtorsBalance = "{1}{0}".FormatWith(Financial.BalanceDue.ToString("N0"), CurrencySymbol);
					TrustBalance = "{1}{0}".FormatWith(Financial.TrustGeneralBalance.ToString("N0"), CurrencySymbol);
					UnbilledTimeFees = "{1}{0}".FormatWith(Financial.UnbilledTimeAndFees.ToString("N0"), CurrencySymbol);
					// Unbilled disbursements are the sum of anticipated and office payments.
					UnbilledDisbursements = "{1}{0}".FormatWith((Financial.UnbilledAnticipatedPayments + Financial.UnbilledOfficePayments).ToString("N0"), CurrencySymbol);
					BilledTimeFees = "{1}{0}".FormatWith(Financial.BilledTimeAndFees.ToString("N0"), CurrencySymbol);
					BilledDisbursements = "{1}{0}".FormatWith(Financial.BilledCostsAndPayments.ToString("N0"), CurrencySymbol);
					EstimatedCosts = "{1}{0}".FormatWith(Financial.EstimatedCosts.ToString("N0"), CurrencySymbol);
					CostAgreementReceieved = Financial.CostAgreementReceived?.ToString("dd MMM yyyy") ?? "";
					// The graph becomes null when both estimate and billed are zero.
					Graph = CreateBarChart(Financial.EstimatedCosts, Financial.BilledTimeAndFees);
				}
				// Loading ends even when the matter has no financials, and the figures then keep
				// their earlier values.
				IsLoading = false;

			}).Until(OnError).DisposedBy(OnHide);
		}

		/// <summary>
		/// Turns the 0–1 colour channels into an #AARRGGBB hex string, truncating each channel
		/// after scaling to 0–255. Opaque red gives "#FFFF0000".
		/// </summary>
		string ColorToOxyplotString(Color color)
		{
			var r = (int)(color.R * 255);
			var g = (int)(color.G * 255);
			var b = (int)(color.B * 255);
			var a = (int)(color.A * 255);
			return $"#{a:X2}{r:X2}{g:X2}{b:X2}";
		}

		/// <summary>
		/// Builds one horizontal category holding a bar for billed fees and a bar for the estimate,
		/// over a value axis that starts at zero. Returns null when both amounts are zero, so no
		/// empty chart is bound.
		/// </summary>
		PlotModel CreateBarChart(decimal estimate, decimal billed) {
			if (estimate == 0 && billed == 0) {
				return null;
			}

			var ret = new PlotModel() { Title = "Fees vs. Estimates", IsLegendVisible = false };

			var stackedBarEstimate = new BarSeries
			{
				LabelPlacement = LabelPlacement.Base,
				LabelFormatString = "Estimated Fees"
			};

			// The axis maximum is the larger amount and the major step is a quarter of it rounded
			// up. For example, 6000 gives 1500 and 1001 gives 251.
			double chartMax = (double)Math.Max(estimate, billed);

			stackedBarEstimate.Items.Add(new BarItem((double)estimate, -1) { Color = OxyColor.Parse(ColorToOxyplotString(AppConst.ButtonGreen)) });

			var stackedBarBilled = new BarSeries
			{
				LabelPlacement = LabelPlacement.Base,
				LabelFormatString = "Billed Time & Fees"
			};

			stackedBarBilled.Items.Add(new BarItem((double)billed, -1) { Color = OxyColor.Parse(ColorToOxyplotString(AppConst.ButtonYellow)) });

			var categoryAxis = new CategoryAxis { Position = AxisPosition.Left, IsZoomEnabled = false, IsPanEnabled = false };
			// A single empty label gives both bars one unlabelled category row.
			categoryAxis.Labels.Add("");

			var valueAxis = new LinearAxis
			{
				Title = "Amount (" + AppConst.CurrencySymbol + ")",
				Position = AxisPosition.Bottom,
				MinimumPadding = 0,
				AbsoluteMinimum = 0,
				Maximum = chartMax,
				MajorStep = Math.Ceiling(chartMax / 4)
			};

			// The series are added in this order, which sets their order within the category.
			ret.Series.Add(stackedBarBilled);
			ret.Series.Add(stackedBarEstimate);
			ret.Axes.Add(categoryAxis);
			ret.Axes.Add(valueAxis);
			return ret;
		}

        /// <summary>
        /// Backing fields for PhoneCommand and EmailCommand, replaced on every WillAppear.
        /// </summary>
        ICommand _phoneCommand;
        ICommand _emailCommand;
	}
}
