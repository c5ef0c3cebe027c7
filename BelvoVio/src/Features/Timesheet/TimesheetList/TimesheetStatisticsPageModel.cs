/*
 * Builds a timesheet statistics page. Configure fixes a date and a query ID and prepares a
 * deferred statistics lookup. Show subscribes to the timesheet result stream and then runs that
 * lookup. Each matching result fills the day, week and month figures, the comparison strings
 * against the previous period, and a seven-bar chart for the week. ShowLongRunning works out the
 * expected weekly and monthly hours and units from app settings and creates the command that
 * switches the shown period using the figures cached from the last result. Weekly and monthly
 * chargeability percentages divide by those expected totals, which are zero until ShowLongRunning
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Input;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using MelnoMex.Common.Client.Reactions;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Common;
using BelvoVio.Controls;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Result;
using Xamarin.Forms;
using MelnoMex.Interfaces.Client.Events;
using Microsoft.Azure.Mobile.Analytics;
using IAction = MelnoMex.Interfaces.Client.Events.IAction;
using IEvent = MelnoMex.Interfaces.Client.Events.IEvent;

namespace BelvoVio.Features.Timesheet.TimesheetList
{
    /// <summary>
    /// Gets its Cfg through Configure, which must run before Show for any statistics request to be
    /// made, because Show only invokes the lookup that Configure stores.
    /// </summary>
    public class TimesheetStatisticsPageModel: OutputViewModel, IViewModelWithCfg<TimesheetStatisticsPageModel.Cfg>
    {
        /// <summary>
        /// Date is the day the page centres on: its week and month set the shown periods, and the
        /// month before it is included in the query so comparisons have data.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public DateTime Date { get; set; }
        }
        /// <summary>
        /// Period options. StatTypeSelected switches the shown figures by this value, and the
        /// constructor starts on Week.
        /// </summary>
        public enum StatisticsType
        {
            Day, Week, Month
        }

        /// <summary>
        /// Empty marker that DoneCommand is built from; it carries no data.
        /// </summary>
        public class Done : IAction, IEvent, IUserAction { }

        /// <summary>
        /// Deferred statistics request built by Configure; null until Configure runs, in which case
        /// Show requests nothing.
        /// </summary>
        private Action _lookup;

        /// <summary>
        /// LoadingStats starts true so a busy state shows until the first matching result has been
        /// applied.
        /// </summary>
        public TimesheetStatisticsPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "KPIs";
            LoadingStats = true;
            CurrentStatType = StatisticsType.Week;
        }

        /// <summary>
        /// Each call gets a fresh QueryID, so results tagged with an earlier ID no longer pass
        /// Show's filter.
        /// </summary>
        public void Configure(Cfg cfg)
        {
            LoadingStats = true;
            QueryID = Guid.NewGuid();

            // The window starts on the first day of the previous month so previous-week and
            // previous-month comparisons have records, and ends on the day GetDayInWeekFor("sun")
            // gives for the month's last day.
            var startOfQuery =cfg.Date.AddMonths(-1).GetFirstDayOfMonth();
            var endOfQuery = cfg.Date.GetLastDayOfMonth().GetDayInWeekFor("sun");

            // Results come back through TimesheetSubscription, which Show listens to. They are not
            // returned here, and the lookup waits for Show so a quick reply is not missed.
            _lookup = () => _app.Timesheet.LookupTimesheetStatistics(startOfQuery,endOfQuery,QueryID);

            SelectedDate = cfg.Date;
            Title = "{0} - {1}".FormatWith((SelectedDate.GetDayInWeekFor("mon")).ToString("ddd dd MMM"), SelectedDate.GetDayInWeekFor("sun").ToString("ddd dd MMM yyyy"));
            // Placeholder figures shown until the first result. FeeValueResult here uses the
            // culture's currency format, whereas results later use AppConst.CurrencySymbol with
            // N0.
            FeeValue = AppResources.FeeValue;
            Total = "Total";
            ChargeableResult = 0.ToString();
            NonChargeableResult = 0.ToString();
            TotalResult = 0.ToString();
            ChargeabilityResult = "0%";
            FeeValueResult = 0.ToString("C");
            IncompleteResult = 0.ToString();
            UnsubmittedResult = 0.ToString();
        }

        /// <summary>
        /// Compares total FeeValue of two sets of records as a percentage change. For example, 150
        /// against 200 rounds to 75 and gives "Down 25%", and 300 against 200 gives 150 and "Up
        /// 50%".
        /// </summary>
        public string FeeComparisonStringBuilder(IEnumerable<TimesheetStatistic> currStats, IEnumerable<TimesheetStatistic> prevStats)
        {
            var previousFees = prevStats.Sum(s => s.FeeValue);

            // A previous total of zero or less yields no comparison, which also avoids dividing by
            // zero.
            if (previousFees <= 0)
                return "";

            var percentage = Math.Round(currStats.Sum(s => s.FeeValue) / previousFees * 100);

            // A current total that rounds to 0% of the previous one also gives an empty string, so
            // a period with no fees shows nothing rather than "Down 100%".
            if (percentage == 0)
                return "";

            if (percentage < 100)
                return "Down {0}%".FormatWith(100 - percentage);

            // Equal totals give exactly 100 and so "Up 0%".
            return "Up {0}%".FormatWith(percentage - 100);
        }

        /// <summary>
        /// Both periods' chargeable hours are divided by the same expected hours, so the percentage
        /// equals current hours over previous hours. Week and Month read _hoursPerWeek and
        /// _hoursPerMonth, which stay zero until ShowLongRunning sets them.
        /// </summary>
        public string ChargeabilityComparisonStringBuilder(IEnumerable<TimesheetStatistic> currStats, IEnumerable<TimesheetStatistic> prevStats, StatisticsType timePeriod)
        {
            var currentStats = currStats.ToArray();
            var previousStats = prevStats.ToArray();
            float expectedHours = 0f;

            switch (timePeriod)
            {
                case StatisticsType.Day:
                    expectedHours = (float)_app.Settings.StandardHoursPerDay;
                    break;
                case StatisticsType.Week:
                    expectedHours = (float)_hoursPerWeek;
                    break;
                case StatisticsType.Month:
                    expectedHours = (float)_hoursPerMonth;
                    break;
            }

            // ChargeableTime is summed as TimeSpans starting from zero and then read as hours, so
            // an empty array gives zero.
            var currentChargeability = (decimal)(currentStats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.ChargeableTime).TotalHours / expectedHours);
            var previousChargeability = (decimal)(previousStats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.ChargeableTime).TotalHours / expectedHours);

            // Unlike the fee version, the rounded percentage is not checked, so a current period
            // with no chargeable time gives "Down 100%".
            if (previousChargeability <= 0)
                return "";

            // Example: 30 chargeable hours against 40 gives 75 and "Down 25%"; 44 against 40 gives
            // 110 and "Up 10%".
            var percentage = Math.Round(currentChargeability / previousChargeability * 100);

            if (percentage < 100)
                return "Down {0}%".FormatWith(100 - percentage);

            return "Up {0}%".FormatWith(percentage - 100);
        }

        /// <summary>
        /// The colour is chosen by substring, so it depends on the "Up" and "Down" words the two
        /// builders produce; an empty string gives Transparent.
        /// </summary>
        public Color GetCompareStringColor(string compareValue)
        {
            if (compareValue.Contains("Up"))
                return AppConst.ButtonGreen;

            if (compareValue.Contains("Down"))
                return AppConst.ButtonRed;

            return Color.Transparent;
        }

        /// <summary>
        /// Builds a new array of boxed values on each read. StatTypeSelected casts its parameter
        /// back to StatisticsType, so items from this list are fit to pass to it.
        /// </summary>
        public object[] StatTypeList
        {
            get
            {
                return new object[] { StatisticsType.Day, StatisticsType.Week, StatisticsType.Month };
            }
        }

        StatisticsType _currentStatType;

        /// <summary>
        /// Setting this only raises a change notification; it does not reload figures, which
        /// StatTypeSelected does.
        /// </summary>
        public StatisticsType CurrentStatType
        {
            get { return _currentStatType; }
            set
            {
                if (_currentStatType == value)
                    return;

                _currentStatType = value;
                OnPropertyChanged(nameof(CurrentStatType));
            }
        }

        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            private set
            {
                if (DateTime.Equals(_selectedDate, value))
                    return;

                _selectedDate = value;
                OnPropertyChanged(nameof(SelectedDate));
            }
        }

        DateTime _selectedDate;

        /// <summary>
        /// Like the other text properties below, the comparison ignores case, so a value differing
        /// only in letter case is not stored and raises no notification.
        /// </summary>
        public String Title
        {
            get { return _title; }
            private set
            {
                if (String.Equals(_title, value, StringComparison.OrdinalIgnoreCase))
                    return;

                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        string _title;

        public String ChargeableResult
        {
            get { return _chargeableresult; }
            private set
            {
                if (String.Equals(_chargeableresult, value, StringComparison.OrdinalIgnoreCase))
                    return;

                _chargeableresult = value;
                OnPropertyChanged(nameof(ChargeableResult));
            }
        }

        string _chargeableresult;

        public String NonChargeableResult
        {
            get { return _nonchargeableresult; }
            private set
            {
                if (String.Equals(_nonchargeableresult, value, StringComparison.OrdinalIgnoreCase))
                    return;

                _nonchargeableresult = value;
                OnPropertyChanged(nameof(NonChargeableResult));
            }
        }

        string _nonchargeableresult;

        public String Total
        {
            get { return _total; }
            private set
            {
                if (String.Equals(_total, value, StringComparison.OrdinalIgnoreCase))
                    return;

                _total = value;
                OnPropertyChanged(nameof(Total));
            }
        }

        string _total;

        public String TotalResult
        {
            get { return _totalresult; }
            private set
            {
                if (String.Equals(_totalresult, value, StringComparison.OrdinalIgnoreCase))
                    return;

                _totalresult = value;
                OnPropertyChanged(nameof(TotalResult));
            }
        }

        string _totalresult;

        public String ChargeabilityResult
        {
            get { return _chargeabilityresult; }
            private set
            {
                if (String.Equals(_chargeabilityresult, value, StringComparison.OrdinalIgnoreCase))
                    return;

                _chargeabilityresult = value;
                OnPropertyChanged(nameof(ChargeabilityResult));
            }
        }

        string _chargeabilityresult;

        public String ChargeabilityComparison
        {
            get { return _chargeabilitycomparison; }
            private set
            {
                if (String.Equals(_chargeabilitycomparison, value, StringComparison.OrdinalIgnoreCase))
                    return;

                _chargeabilitycomparison = value;
                // The four computed properties below read this value and have no backing fields,
                // so the setter notifies them along with the property itself.
                OnPropertyChanged(nameof(HasChargeCompareValue));
                OnPropertyChanged(nameof(ShowChargeGreen));
                OnPropertyChanged(nameof(ShowChargeRed));
                OnPropertyChanged(nameof(ChargeCompareColor));
                OnPropertyChanged(nameof(ChargeabilityComparison));
            }
        }
        string _chargeabilitycomparison;
        /// <summary>
        /// Empty or whitespace means the builder had nothing to compare.
        /// </summary>
        public bool HasChargeCompareValue => !(ChargeabilityComparison).IsNullOrWhitespace();
        /// <summary>
        /// Null is turned into empty because GetCompareStringColor calls Contains on its argument,
        /// and this value stays null until a comparison string is first assigned.
        /// </summary>
        public Color ChargeCompareColor => GetCompareStringColor(ChargeabilityComparison ?? "");
        /// <summary>
        /// The green and red flags cannot both be true, so the view can pick one indicator; text
        /// with neither word sets both false.
        /// </summary>
        public bool ShowChargeGreen => HasChargeCompareValue && ChargeCompareColor == AppConst.ButtonGreen;
        public bool ShowChargeRed => HasChargeCompareValue && ChargeCompareColor == AppConst.ButtonRed;

        public String FeeValue
        {
            get { return _feevalue; }
            private set
            {
                if (String.Equals(_feevalue, value, StringComparison.OrdinalIgnoreCase))
                    return;

                _feevalue = value;
                OnPropertyChanged(nameof(FeeValue));
            }
        }

        string _feevalue;

        public String FeeValueResult
        {
            get { return _feevalueresult; }
            private set
            {
                if (String.Equals(_feevalueresult, value, StringComparison.OrdinalIgnoreCase))
                    return;

                _feevalueresult = value;
                OnPropertyChanged(nameof(FeeValueResult));
            }
        }

        string _feevalueresult;

        public String FeeComparison
        {
            get { return _feecomparison; }
            private set
            {
                if (String.Equals(_feecomparison, value, StringComparison.OrdinalIgnoreCase))
                    return;

                _feecomparison = value;
                // Same notification pattern as ChargeabilityComparison, for the derived fee flags
                // and colour.
                OnPropertyChanged(nameof(HasFeeCompareValue));
                OnPropertyChanged(nameof(ShowFeeGreen));
                OnPropertyChanged(nameof(ShowFeeRed));
                OnPropertyChanged(nameof(FeeCompareColor));
                OnPropertyChanged(nameof(FeeComparison));
            }
        }
        string _feecomparison;
        public bool HasFeeCompareValue => !(FeeComparison).IsNullOrWhitespace();
        public Color FeeCompareColor => GetCompareStringColor(FeeComparison ?? "");
        public bool ShowFeeGreen => HasFeeCompareValue && FeeCompareColor == AppConst.ButtonGreen;
        public bool ShowFeeRed => HasFeeCompareValue && FeeCompareColor == AppConst.ButtonRed;

        public String IncompleteResult
        {
            get { return _incompleteResult; }
            private set
            {
                if (String.Equals(_incompleteResult, value, StringComparison.OrdinalIgnoreCase))
                    return;

                _incompleteResult = value;
                OnPropertyChanged(nameof(IncompleteResult));
            }
        }

        string _incompleteResult;

        public String UnsubmittedResult
        {
            get { return _unsubmittedresult; }
            private set
            {
                if (String.Equals(_unsubmittedresult, value, StringComparison.OrdinalIgnoreCase))
                    return;

                _unsubmittedresult = value;
                OnPropertyChanged(nameof(UnsubmittedResult));
            }
        }

        string _unsubmittedresult;

        /// <summary>
        /// Copied from the user's setting in ShowLongRunning; it gates ShowFeeCompare.
        /// </summary>
        public bool ShowFees
        {
            get
            {
                return _showFees;
            }
            private set
            {
                if (_showFees == value)
                    return;

                _showFees = value;
                OnPropertyChanged(nameof(ShowFees));
            }
        }
        private bool _showFees;

        /// <summary>
        /// Recomputed wherever the comparisons change; false when fees are hidden or when the fee
        /// text equals the chargeability text, which includes both being empty.
        /// </summary>
        public bool ShowFeeCompare
        {
            get
            {
                return _showFeeCompare;
            }
            private set
            {
                if (_showFeeCompare == value)
                    return;

                _showFeeCompare = value;
                OnPropertyChanged(nameof(ShowFeeCompare));
            }
        }

        private bool _showFeeCompare;

        /// <summary>
        /// True from construction, and again on each Configure or Show, until a matching result has
        /// been applied.
        /// </summary>
        public bool LoadingStats
        {
            get
            {
                return _loadingStats;
            }
            set
            {
                if (_loadingStats == value)
                    return;

                _loadingStats = value;
                OnPropertyChanged(nameof(LoadingStats));
            }
        }
        bool _loadingStats;

        /// <summary>
        /// Tag sent with the lookup and matched against each result's QueryId in Show.
        /// </summary>
        public Guid QueryID
        {
            get { return _queryID; }
            private set
            {
                if (_queryID == value)
                    return;

                _queryID = value;
                OnPropertyChanged(nameof(QueryID));
            }
        }

        Guid _queryID;
        /// <summary>
        /// _stats holds the selected day's record, or an empty record when none matches. The week
        /// and month lists hold the records for the selected date's Monday to Sunday and calendar
        /// month. All three are replaced on each result.
        /// </summary>
        TimesheetStatistic _stats;
        IEnumerable<TimesheetStatistic> _weeklyStatistics;
        IEnumerable<TimesheetStatistic> _monthlyStatistics;
        PlotModel _barChart;
        /// <summary>
        /// Comparison strings are cached per period on each result, so StatTypeSelected can switch
        /// periods without recomputing them.
        /// </summary>
        string _dayFeeCompare, _dayChargeCompare;
        string _weekFeeCompare, _weekChargeCompare;
        string _monthFeeCompare, _monthChargeCompare;
        /// <summary>
        /// Expected totals, set in ShowLongRunning and used as chargeability divisors; zero until
        /// then.
        /// </summary>
        decimal _hoursPerWeek, _unitsPerWeek;
        decimal _hoursPerMonth, _unitsPerMonth;

        /// <summary>
        /// Always charts the selected week, whatever period is shown; each result and each period
        /// switch assigns a newly built PlotModel.
        /// </summary>
        public PlotModel StatBarChart
        {
            get
            {
                return _barChart;
            }
            private set
            {
                if (Equals(_barChart, value))
                    return;

                _barChart = value;
                OnPropertyChanged(nameof(StatBarChart));
            }
        }

        /// <summary>
        /// Created in ShowLongRunning and null before that.
        /// </summary>
        public ICommand StatTypeSelected
        {
            get
            {
                return _statTypeSelected;
            }
            private set
            {
                if (Equals(_statTypeSelected, value))
                    return;

                _statTypeSelected = value;
                OnPropertyChanged(nameof(StatTypeSelected));
            }
        }

        ICommand _statTypeSelected;

        /// <summary>
        /// Assigned in Show from _publish with a new Done instance.
        /// </summary>
        public ICommand DoneCommand
        {
            get
            {
                return _done;
            }
            private set
            {
                if (Equals(_done, value))
                    return;

                _done = value;
                OnPropertyChanged(nameof(DoneCommand));
            }
        } ICommand _done;

        /// <summary>
        /// Sets the busy flag, subscribes to statistics results for the current QueryID, then runs
        /// the lookup Configure prepared. Disposing the returned CompositeDisposable ends the
        /// subscription. Each call sends a fresh request.
        /// </summary>
        public override IDisposable Show()
        {
            var disp = new System.Reactive.Disposables.CompositeDisposable();

            var data = new Dictionary<string, string>();
            data.Add("Period", "Day");

            // Records a view with period "Day" on every Show; Week and Month views are recorded in
            // StatTypeSelected.
            Analytics.TrackEvent("View Statistics", data);

            LoadingStats = true;

            DoneCommand = _publish.OnExecute(new Done());

            // Other queries and earlier Configure calls share this stream, so the type and QueryId
            // filter keeps only replies to the current request.
            _app.Timesheet.TimesheetSubscription
                .Where(s => s is TimesheetStatisticsQuery && s.QueryId == QueryID)
                .UpdateUIWith(r =>
                {
                    var tsStats = (r as TimesheetStatisticsQuery).TimesheetStatistics.TimesheetStatistics;

                    // The fallback to an empty record keeps _stats non-null after the first
                    // result, so the Day view shows zeros for a day with no entry.
                    _stats = tsStats.FirstOrDefault(s => s.TimesheetDate.Date == SelectedDate.Date) ?? new TimesheetStatistic();
                    // Week bounds come from GetDayInWeekFor("mon") and ("sun") on SelectedDate.
                    // ToList fixes the filtered records so later reads do not filter tsStats
                    // again.
                    _weeklyStatistics = tsStats.Where(s => (s.TimesheetDate.Date >= SelectedDate.GetDayInWeekFor("mon")) && (s.TimesheetDate.Date <= SelectedDate.GetDayInWeekFor("sun"))).ToList();
                    _monthlyStatistics = tsStats.Where(s => (s.TimesheetDate.Date >= SelectedDate.GetFirstDayOfMonth()) && (s.TimesheetDate.Date <= SelectedDate.GetLastDayOfMonth())).ToList();
                    StatBarChart = CreateWeekBarChart(SetupWeekStatArrayForCalendar(_weeklyStatistics), _app.Settings.TimeCaptureMode);

                    // Previous periods are the day before, the week holding the date seven days
                    // earlier, and the previous calendar month. All of them fall inside the window
                    // Configure requested, which starts on the first day of the previous month.
                    var prevDaysStats = tsStats.FirstOrDefault(s => s.TimesheetDate.Date == SelectedDate.AddDays(-1).Date) ?? new TimesheetStatistic();
                    var previousWeekStats = tsStats.Where(s => (s.TimesheetDate.Date >= SelectedDate.AddDays(-7).GetDayInWeekFor("mon")) && (s.TimesheetDate.Date <= SelectedDate.AddDays(-7).GetDayInWeekFor("sun"))).ToList();
                    var previousMonthStats = tsStats.Where(s => (s.TimesheetDate.Date >= SelectedDate.AddMonths(-1).GetFirstDayOfMonth()) && (s.TimesheetDate.Date <= SelectedDate.AddMonths(-1).GetLastDayOfMonth())).ToList();
                    var currentMonthStats = _monthlyStatistics.ToArray();
                    var currentWeekStats = _weeklyStatistics.ToArray();

                    // Single day records are wrapped in arrays so the same builders serve all
                    // three periods.
                    _dayFeeCompare = FeeComparisonStringBuilder(new[] { _stats }, new[] { prevDaysStats });
                    _dayChargeCompare = ChargeabilityComparisonStringBuilder(new[] { _stats }, new[] { prevDaysStats }, StatisticsType.Day);

                    _weekFeeCompare = FeeComparisonStringBuilder(currentWeekStats, previousWeekStats);
                    _weekChargeCompare = ChargeabilityComparisonStringBuilder(currentWeekStats, previousWeekStats, StatisticsType.Week);

                    _monthFeeCompare = FeeComparisonStringBuilder(currentMonthStats, previousMonthStats);
                    _monthChargeCompare = ChargeabilityComparisonStringBuilder(currentMonthStats, previousMonthStats, StatisticsType.Month);

                    // The first result shows the week comparison, matching the Week value the
                    // constructor gives CurrentStatType.
                    FeeComparison = _weekFeeCompare;
                    ChargeabilityComparison = _weekChargeCompare;

                    Title = "{0} - {1}".FormatWith(
                        SelectedDate.GetDayInWeekFor("mon").ToString("ddd dd MMM"),
                        SelectedDate.GetDayInWeekFor("sun").ToString("ddd dd MMM yyyy"));

                    ShowFeeCompare = ShowFees && FeeComparison != ChargeabilityComparison;

                    // ShowWeekStats writes the raw values into the result strings, and the suffix
                    // step below extends them. The suffix must only follow such a reset, or the
                    // unit word would be appended twice.
                    ShowWeekStats(_weeklyStatistics.ToArray(), _app.Settings.TimeCaptureMode);

                    if (_app.Settings.TimeCaptureMode == TimeMode.Duration)
                    {
                        // The singular is used only when the text is exactly "1:00", or "1" in
                        // units mode. For example, "7:30" becomes "7:30 hours" and "1" becomes "1
                        // unit". TotalResult and IncompleteResult get no suffix.
                        ChargeableResult += " hour{0}".FormatWith((ChargeableResult == "1:00") ? "" : "s");
                        NonChargeableResult += " hour{0}".FormatWith((NonChargeableResult == "1:00") ? "" : "s");
                        UnsubmittedResult += " hour{0}".FormatWith((UnsubmittedResult == "1:00") ? "" : "s");
                    }
                    else
                    {
                        ChargeableResult += " unit{0}".FormatWith((ChargeableResult == "1") ? "" : "s");
                        NonChargeableResult += " unit{0}".FormatWith((NonChargeableResult == "1") ? "" : "s");
                        UnsubmittedResult += " unit{0}".FormatWith((UnsubmittedResult == "1") ? "" : "s");
                    }

                    // Cleared last, after all figures and the chart are set.
                    LoadingStats = false;
                })
                .Until(OnError)
                .DisposedBy(disp);

            // Null when Configure has not run; then nothing is requested and LoadingStats stays
            // true.
            _lookup?.Invoke();

            return disp;
        }

        /// <summary>
        /// Works out the expected totals from settings, builds the period switch command, then
        /// defers to the base implementation.
        /// </summary>
        public override IObservable<IDisposable> ShowLongRunning()
        {
            // Shows the cached day comparisons, which are null unless a result has already been
            // applied.
            FeeComparison = _dayFeeCompare;
            ChargeabilityComparison = _dayChargeCompare;
            // A week is five standard days. For example, 7.5 hours a day gives 37.5 hours, and at
            // 10 units an hour gives 375 units.
            _hoursPerWeek = _app.Settings.StandardHoursPerDay * 5;
            _unitsPerWeek = _hoursPerWeek * _app.Settings.UnitsPerHour;
            // The month uses the day count GetChargeableDaysForMonth returns for SelectedDate's
            // month; 22 days at 7.5 hours gives 165 hours. SelectedDate must already have been set
            // by Configure.
            _hoursPerMonth = _app.Settings.StandardHoursPerDay * (decimal)SelectedDate.GetFirstDayOfMonth().GetChargeableDaysForMonth();
            _unitsPerMonth = _hoursPerMonth * _app.Settings.UnitsPerHour;
            ShowFees = _app.User.ShowFees;
            ShowFeeCompare = ShowFees && FeeComparison != ChargeabilityComparison;

            // The parameter is cast to StatisticsType, so the view passes one of the StatTypeList
            // values.
            StatTypeSelected = RxnCommand.Create(statType =>
            {
                var selectedStats = _stats;


                var curView = (StatisticsType)statType;

                // The chart always shows the selected week and is rebuilt on every switch once
                // weekly data exists.
                if (_weeklyStatistics != null)
                    StatBarChart = CreateWeekBarChart(SetupWeekStatArrayForCalendar(_weeklyStatistics), _app.Settings.TimeCaptureMode);

                switch (curView)
                {

                    case StatisticsType.Day:
                        {
                            // Before the first result the cached data is null and the case returns
                            // early, which also skips the suffix step below.
                            if (selectedStats == null)
                                return;

                            ShowDayStats(_stats, _app.Settings.TimeCaptureMode);
                            FeeComparison = _dayFeeCompare;
                            ChargeabilityComparison = _dayChargeCompare;
                            // The Day view title names the weekday and full date instead of a
                            // range.
                            Title = SelectedDate.ToString("dddd dd MMM yyyy");
                            ShowFeeCompare = ShowFees && FeeComparison != ChargeabilityComparison;
                        }
                        break;
                    case StatisticsType.Week:
                        {

                            if (_weeklyStatistics == null)
                                return;

                            var data = new Dictionary<string, string>();
                            data.Add("Period", "Week");

                            Analytics.TrackEvent("View Statistics", data);

                            ShowWeekStats(_weeklyStatistics.ToArray(), _app.Settings.TimeCaptureMode);
                            FeeComparison = _weekFeeCompare;
                            ChargeabilityComparison = _weekChargeCompare;
                            Title = "{0} - {1}".FormatWith(
                                SelectedDate.GetDayInWeekFor("mon").ToString("ddd dd MMM"),
                                SelectedDate.GetDayInWeekFor("sun").ToString("ddd dd MMM yyyy"));
                            ShowFeeCompare = ShowFees && FeeComparison != ChargeabilityComparison;
                        }
                        break;
                    case StatisticsType.Month:
                        {

                            if (_monthlyStatistics == null)
                                return;

                            var data = new Dictionary<string, string>();
                            data.Add("Period", "Month");

                            Analytics.TrackEvent("View Statistics", data);

                            ShowMonthStats(_monthlyStatistics.ToArray(), _app.Settings.TimeCaptureMode);
                            FeeComparison = _monthFeeCompare;
                            ChargeabilityComparison = _monthChargeCompare;
                            // The Month view title gives only the month name and year.
                            Title = SelectedDate.ToString("MMMM yyyy");
                            ShowFeeCompare = ShowFees && FeeComparison != ChargeabilityComparison;
                        }
                        break;
                }



                // Same suffix step as in Show; it is reached only when a case has just reset the
                // raw figures.
                if (_app.Settings.TimeCaptureMode == TimeMode.Duration)
                {
                    ChargeableResult += " hour{0}".FormatWith((ChargeableResult == "1:00") ? "" : "s");
                    NonChargeableResult += " hour{0}".FormatWith((NonChargeableResult == "1:00") ? "" : "s");
                    UnsubmittedResult += " hour{0}".FormatWith((UnsubmittedResult == "1:00") ? "" : "s");
                }
                else
                {
                    ChargeableResult += " unit{0}".FormatWith((ChargeableResult == "1") ? "" : "s");
                    NonChargeableResult += " unit{0}".FormatWith((NonChargeableResult == "1") ? "" : "s");
                    UnsubmittedResult += " unit{0}".FormatWith((UnsubmittedResult == "1") ? "" : "s");
                }

            });

            return base.ShowLongRunning();
        }

        /// <summary>
        /// Formats one day's record. Duration mode shows TimeSpans with AppConst.TimeFormatString,
        /// and Units mode shows the unit counts.
        /// </summary>
        private void ShowDayStats(TimesheetStatistic stats, TimeMode mode)
        {
            switch (mode)
            {
                case TimeMode.Duration:
                    ChargeableResult = stats.ChargeableTime.ToString(AppConst.TimeFormatString);
                    NonChargeableResult = stats.NonChargeableTime.ToString(AppConst.TimeFormatString);
                    TotalResult = stats.TotalTime.ToString(AppConst.TimeFormatString);
                    IncompleteResult = stats.IncompleteTime.ToString(AppConst.TimeFormatString);
                    UnsubmittedResult = stats.NotSubmittedTime.ToString(AppConst.TimeFormatString);
                    break;
                case TimeMode.Units:
                    ChargeableResult = stats.ChargeableUnits.ToString();
                    NonChargeableResult = stats.NonChargeableUnits.ToString();
                    TotalResult = stats.TotalUnits.ToString();
                    IncompleteResult = stats.IncompleteUnits.ToString();
                    UnsubmittedResult = stats.NotSubmittedUnits.ToString();
                    break;
            }


            // Argument {1} puts the currency symbol first. N0 shows the fee with group separators
            // and no decimals, so 1234.6 shows as 1,235 after the symbol in a culture that uses
            // commas.
            FeeValueResult = "{1}{0}".FormatWith(stats.FeeValue.ToString("N0"), AppConst.CurrencySymbol);
            // The record works out its own chargeability against the standard day given in
            // minutes; 7.5 hours passes 450. Math.Round rounds midpoints to even.
            ChargeabilityResult = "{0}%".FormatWith(Math.Round((double)stats.Chargeability((float)_app.Settings.StandardHoursPerDay * 60.0f)));
        }

        /// <summary>
        /// Sums each figure over the week's records. Chargeability divides chargeable hours by the
        /// expected weekly hours, not by the time recorded, so it can pass 100%: 30 of 37.5 gives
        /// 80%, and 45 gives 120%.
        /// </summary>
        private void ShowWeekStats(TimesheetStatistic[] stats, TimeMode mode)
        {
            switch (mode)
            {
                case TimeMode.Duration:
                    ChargeableResult = AppConst.FormatTimespanAsLongHours(stats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.ChargeableTime));
                    NonChargeableResult = AppConst.FormatTimespanAsLongHours(stats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.NonChargeableTime));
                    TotalResult = AppConst.FormatTimespanAsLongHours(stats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.TotalTime));
                    IncompleteResult = AppConst.FormatTimespanAsLongHours(stats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.IncompleteTime));
                    UnsubmittedResult = AppConst.FormatTimespanAsLongHours(stats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.NotSubmittedTime));
                    // With no time recorded the percentage is set to 0% instead of being computed.
                    if (stats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.TotalTime).TotalMinutes != 0)
                    {
                        // The ratio is converted to decimal before it is multiplied by 100 and
                        // rounded.
                        ChargeabilityResult = "{0}%".FormatWith(Math.Round((decimal)(stats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.ChargeableTime).TotalHours / (double)_hoursPerWeek) * 100));
                    }
                    else
                    {
                        ChargeabilityResult = "0%";
                    }
                    break;
                case TimeMode.Units:
                    ChargeableResult = stats.Sum(s => s.ChargeableUnits).ToString();
                    NonChargeableResult = stats.Sum(s => s.NonChargeableUnits).ToString();
                    TotalResult = stats.Sum(s => s.TotalUnits).ToString();
                    IncompleteResult = stats.Sum(s => s.IncompleteUnits).ToString();
                    UnsubmittedResult = stats.Sum(s => s.NotSubmittedUnits).ToString();
                    if (stats.Sum(s => s.TotalUnits) != 0)
                    {
                        // Units follow the same rule against _unitsPerWeek: 300 chargeable units
                        // of 375 gives 80%.
                        ChargeabilityResult = "{0}%".FormatWith(Math.Round(stats.Sum(s => s.ChargeableUnits) / _unitsPerWeek * 100));
                    }
                    else
                    {
                        ChargeabilityResult = "0%";
                    }
                    break;
            }
            // Same fee format as ShowDayStats, applied to the week's summed FeeValue.
            FeeValueResult = "{1}{0}".FormatWith(stats.Sum(s => s.FeeValue).ToString("N0"), AppConst.CurrencySymbol);
        }

        /// <summary>
        /// Same sums and zero checks as ShowWeekStats, with the expected monthly hours and units as
        /// divisors; 132 chargeable hours of 165 gives 80%.
        /// </summary>
        private void ShowMonthStats(TimesheetStatistic[] stats, TimeMode mode)
        {
            switch (mode)
            {
                case TimeMode.Duration:
                    ChargeableResult = AppConst.FormatTimespanAsLongHours(stats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.ChargeableTime));
                    NonChargeableResult = AppConst.FormatTimespanAsLongHours(stats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.NonChargeableTime));
                    TotalResult = AppConst.FormatTimespanAsLongHours(stats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.TotalTime));
                    IncompleteResult = AppConst.FormatTimespanAsLongHours(stats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.IncompleteTime));
                    UnsubmittedResult = AppConst.FormatTimespanAsLongHours(stats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.NotSubmittedTime));
                    if (stats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.TotalTime).TotalMinutes != 0)
                    {
                        ChargeabilityResult = "{0}%".FormatWith(Math.Round((decimal)(stats.Aggregate(TimeSpan.Zero, (sumSoFar, s) => sumSoFar + s.ChargeableTime).TotalHours / (double)_hoursPerMonth) * 100));
                    }
                    else
                    {
                        ChargeabilityResult = "0%";
                    }
                    break;
                case TimeMode.Units:
                    ChargeableResult = stats.Sum(s => s.ChargeableUnits).ToString();
                    NonChargeableResult = stats.Sum(s => s.NonChargeableUnits).ToString();
                    TotalResult = stats.Sum(s => s.TotalUnits).ToString();
                    IncompleteResult = stats.Sum(s => s.IncompleteUnits).ToString();
                    UnsubmittedResult = stats.Sum(s => s.NotSubmittedUnits).ToString();
                    if (stats.Sum(s => s.TotalUnits) != 0)
                    {
                        ChargeabilityResult = "{0}%".FormatWith(Math.Round(stats.Sum(s => s.ChargeableUnits) / _unitsPerMonth * 100));
                    }
                    else
                    {
                        ChargeabilityResult = "0%";
                    }
                    break;
            }
            FeeValueResult = "{1}{0}".FormatWith(stats.Sum(s => s.FeeValue).ToString("N0"), AppConst.CurrencySymbol);
        }

        /// <summary>
        /// Returns seven slots in the order of the integer values 0 to 6 of
        /// DateExtensions.TimesheetDaysOfWeek; a slot stays null when no record falls on that
        /// weekday.
        /// </summary>
        private TimesheetStatistic[] SetupWeekStatArrayForCalendar(IEnumerable<TimesheetStatistic> weekStats)
        {
            var statsToUse = new TimesheetStatistic[7];

            for (int i = 0; i < 7; i++)
            {
                // Matching is by name, so each TimesheetDaysOfWeek member name must equal a
                // DayOfWeek name. When several records share a weekday, the first one wins.
                statsToUse[i] = weekStats.FirstOrDefault(stat => stat.TimesheetDate.DayOfWeek.ToString() == ((DateExtensions.TimesheetDaysOfWeek)i).ToString());
            }

            return statsToUse;
        }

        /// <summary>
        /// Xamarin.Forms colour channels are doubles from 0 to 1. Each channel is scaled to 0–255,
        /// truncated, and written as #AARRGGBB hex for OxyColor.Parse, alpha first; a channel of
        /// 0.5 gives 127, written 7F.
        /// </summary>
        private string ColorToOxyplotString(Color color)
        {
            var R = (int)(color.R * 255);
            var G = (int)(color.G * 255);
            var B = (int)(color.B * 255);
            var a = (int)(color.A * 255);

            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", a, R, G, B);
        }

        /// <summary>
        /// Draws chargeable and non-chargeable values as two column series over seven weekday
        /// categories. Callers pass neither stacked nor title, so the columns sit side by side with
        /// no title.
        /// </summary>
        PlotModel CreateWeekBarChart(TimesheetStatistic[] weekStats, TimeMode mode, bool stacked = false, string title = "")
        {
            var plotmodel = new PlotModel { Title = title, IsLegendVisible = false };
            ColumnSeries chargeableSeries = new ColumnSeries { Title = "Chargeable", IsStacked = stacked, FillColor = OxyColor.Parse(ColorToOxyplotString(AppConst.ButtonGreen)) };
            ColumnSeries nonchargeableSeries = new ColumnSeries { Title = "Non Chargeable", IsStacked = stacked, FillColor = OxyColor.Parse(ColorToOxyplotString(AppConst.ButtonYellow)) };

            double maxItem;
            CategoryAxis categoryAxis;
            LinearAxis linearAxis;

            if (mode == TimeMode.Units)
            {
                // The expected day in units sets the axis scale; 7.5 hours at 10 units an hour
                // gives 75.
                maxItem = (float)_app.Settings.StandardHoursPerDay * _app.Settings.UnitsPerHour;

                foreach (var stat in weekStats)
                {

                    // Empty slots add zero columns so each series keeps one item per category
                    // label and the bars stay aligned.
                    if (stat == null)
                    {
                        chargeableSeries.Items.Add(new ColumnItem(0));
                        nonchargeableSeries.Items.Add(new ColumnItem(0));
                        continue;
                    }

                    chargeableSeries.Items.Add(new ColumnItem(stat.ChargeableUnits));
                    nonchargeableSeries.Items.Add(new ColumnItem(stat.NonChargeableUnits));
                }
            }
            else
            {
                maxItem = (float)_app.Settings.StandardHoursPerDay;

                foreach (var stat in weekStats)
                {

                    if (stat == null)
                    {
                        chargeableSeries.Items.Add(new ColumnItem(0));
                        nonchargeableSeries.Items.Add(new ColumnItem(0));
                        continue;
                    }

                    // Minutes are divided by 60 so the bars are plotted in hours.
                    chargeableSeries.Items.Add(new ColumnItem(stat.ChargeableTimeMins / 60));
                    nonchargeableSeries.Items.Add(new ColumnItem(stat.NonChargeableTimeMins / 60));
                }
            }

            categoryAxis = new CategoryAxis { Position = AxisPosition.Bottom, IsZoomEnabled = false, IsPanEnabled = false };
            // The labels run Mon to Sun in slot order and must line up with the order
            // SetupWeekStatArrayForCalendar produces.
            categoryAxis.Labels.Add("Mon");
            categoryAxis.Labels.Add("Tue");
            categoryAxis.Labels.Add("Wed");
            categoryAxis.Labels.Add("Thu");
            categoryAxis.Labels.Add("Fri");
            categoryAxis.Labels.Add("Sat");
            categoryAxis.Labels.Add("Sun");

            // Example for Duration with a 7.5-hour day: the maximum is 8.5 and the major step is
            // Math.Ceiling(3.75) = 4. AbsoluteMaximum caps the axis at 24 hours, or 24 hours'
            // worth of units, and AbsoluteMinimum with zero MinimumPadding keeps zero at the
            // bottom edge.
            linearAxis = new LinearAxis { Title = (mode == TimeMode.Units) ? "Units" : "Hours", Position = AxisPosition.Left, MinimumPadding = 0, AbsoluteMinimum = 0, Maximum = maxItem + 1, AbsoluteMaximum = (mode == TimeMode.Duration) ? 24 : 24 * _app.Settings.UnitsPerHour, MajorStep = Math.Ceiling(maxItem / 2) };

            // The legend is hidden, so the two fill colours are the only thing telling the series
            // apart.
            plotmodel.Series.Add(chargeableSeries);
            plotmodel.Series.Add(nonchargeableSeries);
            plotmodel.Axes.Add(categoryAxis);
            plotmodel.Axes.Add(linearAxis);

            return plotmodel;
        }

    }
}
