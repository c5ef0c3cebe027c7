/*
 * View model for a calendar page that shows a month, marks its days and sums that month's
 * timesheet statistics. Configure must run before Show, because Show reads FirstDayOfMonth and the
 * current query id to issue its first lookup. Each change of FirstDayOfMonth cancels the prior
 * query, makes a new id and requests statistics, matter statistics and day summaries. Results come
 * back on the shared timesheet subscription and are kept only when their QueryId matches that id,
 * so late replies for an earlier month are dropped. Show returns one disposable that holds every
 * subscription it and its two setup methods create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using static MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries.LookupTimeslips;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Common;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Timesheet.MonthPage;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.GraphQL.Settings;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Controls
{
	public class DatePickerPageModel : RxnViewModel, IViewModelWithCfg<DatePickerPageModel.Cfg>
	{
		DateTime _selectedDate;
		DateTime _firstDayOfMonth;
		FilterOptions _options;
        ICommand _monthChangedCommand;
        ICommand _calendarMonthChangedCommand;
        ICommand _dateSelectedCommand;
        ICommand _doneCommand;
        ICommand _chargeableCommand;
        ICommand _nonChargeableCommand;
        ICommand _totalChargeableCommand;
        ICommand _dateInfoCommand;
        string _chargeableTitle;
        string _nonChargeableTitle;
        string _chargeableAmount;
        string _nonChargeableAmount;
        string _totalAmount;
        string _chargeability;
        bool _loadingStats;
        string _feeValue;
        bool _isFullMode;
        IList<MarkedDate> _markedDates;
        readonly Subject<DateTime> _selectedDatesPipeline = new Subject<DateTime>();
	    IEnumerable<MatterTimesheetStatistic> _matterTimeslips;
	    /// <summary>
	    /// Backing field for the id that tags every lookup issued for the displayed month; result
	    /// handlers compare incoming QueryId against it.
	    /// </summary>
	    Guid _currentMatterTimeslipsIdField;
	    /// <summary>
	    /// Target units per working day, derived in Configure from units per hour and standard
	    /// hours per day.
	    /// </summary>
	    decimal _unitsPerDayField;
	    decimal _hoursPerDayField;
	    bool _loadingDates;
		public DateTime SelectedDate
		{
		    get { return _selectedDate; }
		    set
		    {
		        if (_selectedDate == value) return;
                _selectedDate = value;
                OnPropertyChanged(nameof(SelectedDate));
		    }
		}

		/// <summary>
		/// Setting this also reloads statistics and summaries through the reaction in
		/// SetupStatistics, not only the displayed month text.
		/// </summary>
		public DateTime FirstDayOfMonth
		{
		    get { return _firstDayOfMonth; }
		    set
		    {
		        if (_firstDayOfMonth == value) return;
                _firstDayOfMonth = value;
                // MonthName is computed from FirstDayOfMonth, so it must be announced whenever the
                // month changes.
                OnPropertyChanged(nameof(MonthName));
                OnPropertyChanged(nameof(FirstDayOfMonth));
		    }
		}

		public FilterOptions Options
		{
		    get { return _options; }
            private set
            {
                if (_options == value) return;
                _options = value;
                OnPropertyChanged(nameof(Options));
            }
		}

		public ICommand MonthChangedCommand
		{
		    get { return _monthChangedCommand; }
            private set
            {
                if (Equals(_monthChangedCommand, value)) return;
                _monthChangedCommand = value;
                OnPropertyChanged(nameof(MonthChangedCommand));
            }
		}
		public ICommand CalendarMonthChangedCommand
		{
		    get { return _calendarMonthChangedCommand; }
            private set
            {
                if (Equals(_calendarMonthChangedCommand, value)) return;
                _calendarMonthChangedCommand = value;
                OnPropertyChanged(nameof(CalendarMonthChangedCommand));
            }
		}

		public ICommand DateSelectedCommand
		{
		    get { return _dateSelectedCommand; }
            private set
            {
                if (Equals(_dateSelectedCommand, value)) return;
                _dateSelectedCommand = value;
                OnPropertyChanged(nameof(DateSelectedCommand));
            }
		}

		public ICommand DoneCommand
		{
		    get { return _doneCommand; }
            private set
            {
                if (Equals(_doneCommand, value)) return;
                _doneCommand = value;
                OnPropertyChanged(nameof(DoneCommand));
            }
		}

		public ICommand ChargeableCommand
		{
		    get { return _chargeableCommand; }
            private set
            {
                if (Equals(_chargeableCommand, value)) return;
                _chargeableCommand = value;
                OnPropertyChanged(nameof(ChargeableCommand));
            }
		}

		public ICommand NonChargeableCommand
		{
		    get { return _nonChargeableCommand; }
            private set
            {
                if (Equals(_nonChargeableCommand, value)) return;
                _nonChargeableCommand = value;
                OnPropertyChanged(nameof(NonChargeableCommand));
            }
		}

		public ICommand TotalChargeableCommand
		{
		    get { return _totalChargeableCommand; }
            private set
            {
                if (Equals(_totalChargeableCommand, value)) return;
                _totalChargeableCommand = value;
                OnPropertyChanged(nameof(TotalChargeableCommand));
            }
		}

		public ICommand DateInfoCommand
		{
		    get { return _dateInfoCommand; }
            private set
            {
                if (Equals(_dateInfoCommand, value)) return;
                _dateInfoCommand = value;
                OnPropertyChanged(nameof(DateInfoCommand));
            }
		}


		public string ChargeableTitle
		{
		    get { return _chargeableTitle; }
            private set
            {
                // The comparison ignores case, so a value that differs only in letter case keeps
                // the old text and raises no notification; the other string properties below
                // behave the same way.
                if (string.Equals(_chargeableTitle, value, StringComparison.OrdinalIgnoreCase)) return;
                _chargeableTitle = value;
                OnPropertyChanged(nameof(ChargeableTitle));
            }
		}
		public string NonChargeableTitle
		{
		    get { return _nonChargeableTitle; }
            private set
            {
                if (string.Equals(_nonChargeableTitle, value, StringComparison.OrdinalIgnoreCase)) return;
                _nonChargeableTitle = value;
                OnPropertyChanged(nameof(NonChargeableTitle));
            }
		}
		public string ChargeableAmount
		{
		    get { return _chargeableAmount; }
            private set
            {
                if (string.Equals(_chargeableAmount, value, StringComparison.OrdinalIgnoreCase)) return;
                _chargeableAmount = value;
                OnPropertyChanged(nameof(ChargeableAmount));
            }
		}
		public string NonChargeableAmount
		{
		    get { return _nonChargeableAmount; }
            private set
            {
                if (string.Equals(_nonChargeableAmount, value, StringComparison.OrdinalIgnoreCase)) return;
                _nonChargeableAmount = value;
                OnPropertyChanged(nameof(NonChargeableAmount));
            }
		}
		public string TotalAmount
		{
		    get { return _totalAmount; }
            private set
            {
                if (string.Equals(_totalAmount, value, StringComparison.OrdinalIgnoreCase)) return;
                _totalAmount = value;
                OnPropertyChanged(nameof(TotalAmount));
            }
		}
		public string Chargeability
		{
		    get { return _chargeability; }
            private set
            {
                if (string.Equals(_chargeability, value, StringComparison.OrdinalIgnoreCase)) return;
                _chargeability = value;
                OnPropertyChanged(nameof(Chargeability));
            }
		}

		public bool LoadingStats
		{
		    get { return _loadingStats; }
            private set
            {
                if (_loadingStats == value) return;
                _loadingStats = value;
                OnPropertyChanged(nameof(LoadingStats));
            }
		}

		public string FeeValue
		{
		    get { return _feeValue; }
            private set
            {
                if (string.Equals(_feeValue, value, StringComparison.OrdinalIgnoreCase)) return;
                _feeValue = value;
                OnPropertyChanged(nameof(FeeValue));
            }
		}

		public bool IsFullMode
		{
		    get { return _isFullMode; }
            private set
            {
                if (_isFullMode == value) return;
                _isFullMode = value;
                OnPropertyChanged(nameof(IsFullMode));
            }
		}
		/// <summary>
		/// Full month name and four-digit year, formatted with the current thread culture.
		/// </summary>
		public string MonthName => FirstDayOfMonth.ToString("MMMM yyyy");

		public IList<MarkedDate> MarkedDates
		{
		    get { return _markedDates; }
            private set
            {
                // List equality here is by reference, so each newly built list notifies even if
                // its dates match the previous one.
                if (Equals(MarkedDates, value)) return;
                _markedDates = value;
                OnPropertyChanged(nameof(MarkedDates));
            }
		}

		public IEnumerable<MatterTimesheetStatistic> MatterTimeslips
		{
		    get { return _matterTimeslips; }
            private set
            {
                if (Equals(MatterTimeslips, value)) return;
                _matterTimeslips = value;
                OnPropertyChanged(nameof(MatterTimeslips));
            }
		}

		/// <summary>
		/// Private property that still raises change notification under its own name; setting the
		/// same Guid again is a no-op.
		/// </summary>
		Guid _currentMatterTimeslipsId
		{
		    get { return _currentMatterTimeslipsIdField; }
            set
            {
                if (_currentMatterTimeslipsIdField == value) return;
                _currentMatterTimeslipsIdField = value;
                OnPropertyChanged(nameof(_currentMatterTimeslipsId));
            }
		}

		decimal _unitsPerDay
		{
		    get { return _unitsPerDayField; }
            set
            {
                if (_unitsPerDayField == value) return;
                _unitsPerDayField = value;
                OnPropertyChanged(nameof(_unitsPerDay));
            }
		}

		decimal _hoursPerDay
		{
		    get { return _hoursPerDayField; }
            set
            {
                if (_hoursPerDayField == value) return;
                _hoursPerDayField = value;
                OnPropertyChanged(nameof(_hoursPerDay));
            }
		}

		public bool LoadingDates
		{
		    get { return _loadingDates; }
		    set
		    {
		        if (_loadingDates == value) return;
                _loadingDates = value;
                OnPropertyChanged(nameof(LoadingDates));
		    }
		}

	    bool _isOrbit;
		public bool IsOrbit
		{
		    get { return _isOrbit; }
		    set
		    {
		        if (_isOrbit == value) return;
		        _isOrbit = value;
		        OnPropertyChanged(nameof(IsOrbit));
		    }
		}

	    bool _showFeesField;
		bool _showFees
		{
		    get { return _showFeesField; }
		    set
		    {
		        if (_showFeesField == value) return;
		        _showFeesField = value;
		        OnPropertyChanged(nameof(_showFees));
		    }
		}

		public DatePickerPageModel(
			AppController app,
			INavigationService<IRxnPageModel> nav) : base(app, nav)
		{
			PageTitle = "Calendar";
			// Fixed for the lifetime of the model from the build's app type.
			IsOrbit = AppConst.AppVersion == AppType.Orbit;
		}

		/// <summary>
		/// Seeds the page before Show and resets the query id to Guid.Empty, so the first summary
		/// lookup in Show uses that id.
		/// </summary>
		public void Configure(Cfg cfg)
		{
			IsFullMode = cfg.IsFullMode;
			SelectedDate = cfg.From;
			// Truncates the start date to day 1 of its month, which the range and statistics code
			// below relies on.
			FirstDayOfMonth = new DateTime(cfg.From.Year, cfg.From.Month, 1);
			Options = cfg.Options;
			_hoursPerDay = _app.Settings.StandardHoursPerDay;
			// Hours per day must be assigned first because this reads it; e.g. 10 units per hour ×
			// 7.5 hours gives 75 units per day.
			_unitsPerDay = (decimal)_app.Settings.UnitsPerHour * _hoursPerDay;
			_showFees = _app.User.ShowFees;
			// Empty until a statistics result arrives with fees enabled.
			FeeValue = "";
			_currentMatterTimeslipsId = Guid.Empty;
		}

		public override IDisposable Show()
		{
			// Every subscription made by this call and its helpers is added here; disposing the
			// returned object on hide ends them all.
			var onHide = new System.Reactive.Disposables.CompositeDisposable();

			LoadingStats = true;
			LoadingDates = true;
			Analytics.TrackEvent("View Calendar", new Dictionary<string, string>
			{
				{"Tenant", _app.User.TenantId},
			});

			// Besides the commands, this subscribes to the time capture mode that the statistics
			// handler reads through _mode.
			SetupButtons(onHide);

			SetupStatistics(onHide);

			DateInfoCommand = _publish.OnExecute((_) => _nav.Push<CalendarLegendPageModel>(false));

			DoneCommand = _publish.OnExecute<PickerDateSelected>(_ => new PickerDateSelected(SelectedDate));

			// The command parameter is turned into text and parsed as a bool, so it must be true
			// or false in some form; any other value makes bool.Parse throw FormatException.
			CalendarMonthChangedCommand = _publish.OnExecute<MonthChanged>(addDay => new MonthChanged(bool.Parse(addDay.ToString())));

			// Each change of SelectedDate is published at once as a PickerDateSelected,
			// independent of the Done command.
			this.OnReaction(p => p.SelectedDate)
				.Do(current => _publish(new PickerDateSelected(current)))
				.Until(OnError).DisposedBy(onHide);

			// Steps the displayed month by one; the FirstDayOfMonth setter then drives the reload
			// in SetupStatistics.
			this.OnReactionTo<MonthChanged>()
				.UpdateUIWith(cmd =>
			{
				if (cmd.MonthForward) FirstDayOfMonth = FirstDayOfMonth.AddMonths(1);
				else FirstDayOfMonth = FirstDayOfMonth.AddMonths(-1);
				LoadingDates = true;
			}).Until(OnError).DisposedBy(onHide);

			// Only summary results tagged with the current id reach the calendar marks.
			_app.Timesheet.TimesheetSubscription.Where(s =>
				s is TimesheetSummaryQuery && s.QueryId == _currentMatterTimeslipsId)
				.UpdateUIWith(s =>
			{
				var query = s as TimesheetSummaryQuery;
				// Each summary day becomes a mark whose colour depends on its error flag and
				// whether its total reaches the expected hours; e.g. with 7.5 expected, a day of 8
				// hours counts as reaching it.
				MarkedDates = query.TimesheetSummary.Summaries
					// ReSharper disable once ImplicitlyCapturedClosure
					.Select(o => new MarkedDate
					{
						Date = o.Date
					}.SetColourByErrorOrHours(o.HasError, o.TotalForDay >= TimeSpan.FromHours((float)_app.Settings.ExpectedHoursPerDay)))
					.ToList();
				LoadingDates = false;
			}).Until(OnError).DisposedBy(onHide);

			// The requested range runs from 8 days before the first of the month to 8 days after
			// its last day.
			_app.Timesheet.LookupTimesheetSummaries(FirstDayOfMonth.AddDays(-8), FirstDayOfMonth.GetLastDayOfMonth().AddDays(8), _currentMatterTimeslipsId);

			return onHide;
		}

		/// <summary>
		/// Resets the totals to zero, then wires the month reload and the two statistics result
		/// handlers.
		/// </summary>
		void SetupStatistics(System.Reactive.Disposables.CompositeDisposable onHide)
		{
			ChargeableAmount = 0.ToString();
			NonChargeableAmount = 0.ToString();
			TotalAmount = 0.ToString();
			Chargeability = "0%";

			// Each emitted month first shows the loading state, then in the Do step cancels and
			// replaces the query id before sending the new lookups.
			this.OnReaction(p => p.FirstDayOfMonth, true)
				.UpdateUIWith(d =>
				{
					OnWarning("Looking up stats for {0}", d.Date);
					LoadingStats = true;
				})
				.Do(date => {
					// Cancel the previous query (if it exists)
					_app.CancelQuery(_currentMatterTimeslipsId);

					// Make sure a new Id is set for the new query 
					_currentMatterTimeslipsId = Guid.NewGuid();
					// Cleared so the statistics buttons do not pass matter figures of the previous
					// month while the new lookup is pending.
					MatterTimeslips = null;
					IsLoading = true;
					// Statistics use the emitted date, while the summary lookup below reads the
					// FirstDayOfMonth property and its wider 8-day margins.
					_app.Timesheet.LookupTimesheetStatistics(date.GetFirstDayOfMonth(), date.GetLastDayOfMonth(), _currentMatterTimeslipsId);
					_app.Timesheet.LookupMatterStatistics(date.GetFirstDayOfMonth(), date.GetLastDayOfMonth(), _currentMatterTimeslipsId);
					_app.Timesheet.LookupTimesheetSummaries(FirstDayOfMonth.AddDays(-8), FirstDayOfMonth.GetLastDayOfMonth().AddDays(8), _currentMatterTimeslipsId);
				})
				.Until(OnError).DisposedBy(onHide);

			// Replaces the matter figures that the statistics buttons pass on to the next page.
			_app.Timesheet.TimesheetSubscription.Where(s => s is MatterStatisticsQuery && s.QueryId == _currentMatterTimeslipsId).Subscribe(s =>
			{
				IsLoading = false;
				var query = s as MatterStatisticsQuery;

                MatterTimeslips = query.MatterTimesheetStatistics.MatterStatistics;
			}).DisposedBy(onHide);

			_app.Timesheet.TimesheetSubscription.Where(s => s is TimesheetStatisticsQuery && s.QueryId == _currentMatterTimeslipsId)
			    .UpdateUIWith(r =>
				{
					IsLoading = false;
					// Keeps only stats dated inside the displayed month, whatever range the result
					// carries.
					var stats = (r as TimesheetStatisticsQuery).TimesheetStatistics.TimesheetStatistics
                        .Where(t => t.TimesheetDate >= FirstDayOfMonth.Date && t.TimesheetDate <= FirstDayOfMonth.GetLastDayOfMonth().Date)
                        .ToArray();

                    OnWarning("Updating statistics with {0} new stats", stats.Length);

					// _mode comes from the settings stream in SetupButtons; a mode change relabels
					// the titles but the figures are recomputed only when the next result arrives.
					if (_mode == TimeMode.Units)
					{
						ChargeableAmount = stats.Sum(s => s.ChargeableUnits).ToString();
						NonChargeableAmount = stats.Sum(s => s.NonChargeableUnits).ToString();
						TotalAmount = stats.Sum(s => s.TotalUnits).ToString();
						// Chargeability is chargeable units over the month's chargeable days ×
						// units per day; e.g. 1200 units over 20 days × 75 gives 80%. A zero unit
						// total shows "0%".
						Chargeability = (stats.Sum(s => s.TotalUnits) != 0) ? $"{Math.Round((decimal)stats.Sum(s => s.ChargeableUnits) / ((decimal)FirstDayOfMonth.GetChargeableDaysForMonth() * _unitsPerDay) * 100)}%" : "0%";
					}
					else
					{
						ChargeableAmount = AppConst.FormatTimespanAsLongHours(stats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.ChargeableTime));
						NonChargeableAmount = AppConst.FormatTimespanAsLongHours(stats.Aggregate(TimeSpan.Zero, (sumSoFar,s) => sumSoFar + s.NonChargeableTime));
						TotalAmount = AppConst.FormatTimespanAsLongHours(stats.Aggregate(TimeSpan.Zero, (sumSoFar,s) => sumSoFar + s.TotalTime));

						// A total under 0.1 minute is treated as no time and shows "0%".
						if (Math.Abs(stats.Aggregate(TimeSpan.Zero, (sumSoFar,s) => sumSoFar + s.TotalTime).TotalMinutes) >= 0.1f)
						{
							var chargeablehours = stats.Aggregate(TimeSpan.Zero, (sumSoFar,s) => sumSoFar + s.ChargeableTime).TotalHours;

							// E.g. 126 chargeable hours over 21 chargeable days × 7.5 hours =
							// 157.5 gives 80%, rounded to a whole percent.
							Chargeability = $"{Math.Round((decimal)(chargeablehours / (FirstDayOfMonth.GetChargeableDaysForMonth() * (double)_hoursPerDay)) * 100)}%";
						}
						else
						{
							Chargeability = "0%";
						}
					}

					// When fees are hidden, FeeValue keeps the empty text set in Configure; when
					// shown it is grouped with no decimals.
					if (_showFees)
					{
						FeeValue = $"{AppConst.CurrencySymbol}{stats.Sum(s => s.FeeValue).ToString("N0")}";
					}

					// Cleared only here, so the loading state stays on until a matching statistics
					// result arrives.
					LoadingStats = false;
				})
				.Until(OnError).DisposedBy(onHide);
		}

		/// <summary>
		/// The three statistics commands differ only in StatType and pass the month and the matter
		/// figures held at the time of the tap, which can be null while a lookup is pending.
		/// </summary>
		void SetupButtons(System.Reactive.Disposables.CompositeDisposable onHide)
		{
			ChargeableCommand = _publish.OnExecute(_ => _nav.Push<MonthlyStatisticsPageModel, MonthlyStatisticsPageModel.Cfg>(new MonthlyStatisticsPageModel.Cfg
			{
				StartDate = FirstDayOfMonth,
				StatType = StatisticsType.Chargeable,
				MatterTimeslips = MatterTimeslips
			}, false));

			NonChargeableCommand = _publish.OnExecute(_ => _nav.Push<MonthlyStatisticsPageModel, MonthlyStatisticsPageModel.Cfg>(new MonthlyStatisticsPageModel.Cfg
			{
				StartDate = FirstDayOfMonth,
				StatType = StatisticsType.NonChargeable,
				MatterTimeslips = MatterTimeslips
			}, false));

			TotalChargeableCommand = _publish.OnExecute(_ => _nav.Push<MonthlyStatisticsPageModel, MonthlyStatisticsPageModel.Cfg>(new MonthlyStatisticsPageModel.Cfg
			{
				StartDate = FirstDayOfMonth,
				StatType = StatisticsType.Total,
				MatterTimeslips = MatterTimeslips
			}, false));

			// Reacts only when the capture mode actually changes, storing it for the statistics
			// handler and relabelling the titles.
			_app.Settings.Stream.DistinctUntilChanged(s => s.TimeCaptureMode)
				.Select(s => s.TimeCaptureMode)
				.UpdateUIWith(e =>
				{
					_mode = e;
					if (e == TimeMode.Units)
					{
						ChargeableTitle = "Chargeable Units";
						NonChargeableTitle = "Non Chargeable Units";
					}
					else
					{
						ChargeableTitle = "Chargeable Hours";
						NonChargeableTitle = "Non Chargeable Hours";
					}
				})
				.Until(OnError).DisposedBy(onHide);
		}

		/// <summary>
		/// Holds the enum's default value until the settings stream first emits.
		/// </summary>
		TimeMode _mode;	

        /// <summary>
        /// From sets both the selected date and the month shown; Options and IsFullMode are copied
        /// as they are.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
		{
			public FilterOptions Options { get; set; }

			public DateTime From { get; set; }

			public bool IsFullMode { get; set; }
		}

		/// <summary>
		/// Published both when the selection changes and when Done runs.
		/// </summary>
		public class PickerDateSelected : IUserAction
		{
			public DateTime Selected { get; set; }

			public PickerDateSelected(DateTimeOffset selected)
			{
				// A DateTime passed in is converted to DateTimeOffset first; taking DateTime back
				// gives the same clock time with Kind Unspecified.
				Selected = selected.DateTime;
			}
		}

		/// <summary>
		/// True steps the displayed month forward, false steps it back.
		/// </summary>
		public class MonthChanged : IUserAction
		{
			public bool MonthForward { get; set; }

			public MonthChanged(bool monthForward)
			{
				MonthForward = monthForward;
			}
		}
	}
}
