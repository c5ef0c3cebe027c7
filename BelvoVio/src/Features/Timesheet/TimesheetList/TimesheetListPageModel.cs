/*
 * Drives a single day's timesheet list. A date taken from day-change, date-picker and refresh
 * messages goes into SelectedDate and into the TimesheetsQuery subject, whose subscriber starts a
 * one-day timeslip summary lookup tagged with a fresh id. Replies come in on the shared timesheet
 * subscription and are filtered to that id. They are then sorted and deduplicated into
 * TimesheetItems on the UI scheduler and totalled into TotalForDay. Configure sets the starting
 * date and modes; ShowLongRunning then creates the commands and subscriptions and collects the
 * subscriptions in one CompositeDisposable that it returns for teardown on hide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions;
using BelvoVio.Common;
using BelvoVio.Component;
using BelvoVio.Controls;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.BelvoVio_Mobile;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Settings;
using BelvoVio.Features.Support;
using BelvoVio.Features.Timesheet.PhoneCallTimer;
using BelvoVio.Features.Timesheet.Timeslip;
using static BelvoVio.Features.Timesheet.Timeslip.GeneralTimeslipPage;
using BelvoVio.Features.Timesheet.WeekBrowser;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using MelnoMex.BelvoVio.Domain;
using MelnoMex.BelvoVio.Domain.Client.Timesheet;
using static MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries.LookupTimeslips;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Common.Client.Reactions.Commanding;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Xamarin.Forms;
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Timesheet.TimesheetList
{
    /// <summary>
    /// Implements IViewModelWithCfg for the nested Cfg, so the page's settings reach it through
    /// Configure.
    /// </summary>
    public class TimesheetListPageModel : RxnViewModel, IViewModelWithCfg<TimesheetListPageModel.Cfg>
    {
        private bool _hasMoreTimeslips;

        /// <summary>
        /// Like the other bindable properties here, the setter returns early on an equal value, so
        /// OnPropertyChanged fires only on a real change.
        /// </summary>
        public bool HasMoreTimeslips
        {
            get { return _hasMoreTimeslips; }
            private set
            {
                if (_hasMoreTimeslips == value) return;
                _hasMoreTimeslips = value;
                OnPropertyChanged();
            }
        }

        private bool _enableManageButton;

        /// <summary>
        /// True only when full mode is on and at least one listed timeslip is unsynced;
        /// CalculateShowSubmit recomputes it after each list rebuild.
        /// </summary>
        public bool EnableManageButton
        {
            get { return _enableManageButton; }
            private set
            {
                if (_enableManageButton == value) return;
                _enableManageButton = value;
                OnPropertyChanged();
            }
        }

        private DateTime _selectedDate;

        /// <summary>
        /// The day whose timeslips are listed. Configure sets it, and so does each date flowing
        /// through SetupCurrentDayToggles. The lookup subject, the page-opening commands and
        /// ArrangeTimeslips all read it.
        /// </summary>
        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            private set
            {
                if (DateTime.Equals(_selectedDate, value)) return;
                _selectedDate = value;
                OnPropertyChanged();
            }
        }

        private DateTime _selectedMonth;

        /// <summary>
        /// Kept as the first day of SelectedDate's month, by Configure and by the reaction in
        /// SetupTimesheetStatistics.
        /// </summary>
        public DateTime SelectedMonth
        {
            get { return _selectedMonth; }
            private set
            {
                if (DateTime.Equals(_selectedMonth, value)) return;
                _selectedMonth = value;
                OnPropertyChanged();
            }
        }

        private string _markedText;

        /// <summary>
        /// Label built by ToggleOfSubmit: "Mark" when no visible cell is marked, otherwise "Unmark
        /// (n)".
        /// </summary>
        public string MarkedText
        {
            get { return _markedText; }
            private set
            {
                if (string.Equals(_markedText, value, StringComparison.Ordinal)) return;
                _markedText = value;
                OnPropertyChanged();
            }
        }

        private string _totalForDay;

        /// <summary>
        /// Numeric hours behind TotalForDay, updated only in duration mode; CreateTimeslipCommand
        /// compares it with StandardHoursPerDay.
        /// </summary>
        private decimal _totalHoursForDay;

        /// <summary>
        /// Display text for the day's total. In units mode its first space-separated token is the
        /// unit count that CreateTimeslipCommand parses back.
        /// </summary>
        public string TotalForDay
        {
            get { return _totalForDay; }
            private set
            {
                if (string.Equals(_totalForDay, value, StringComparison.Ordinal)) return;
                _totalForDay = value;
                OnPropertyChanged();
            }
        }

        private bool _isLookingUpTimesheets;

        public bool IsLookingUpTimesheets
        {
            get { return _isLookingUpTimesheets; }
            set
            {
                if (_isLookingUpTimesheets == value) return;
                _isLookingUpTimesheets = value;
                OnPropertyChanged();
            }
        }

        private bool _hasItems;

        /// <summary>
        /// True when the rebuilt list holds at least one cell; in this class only UpdateTimeslips
        /// sets it.
        /// </summary>
        public bool HasItems
        {
            get { return _hasItems; }
            set
            {
                if (_hasItems == value) return;
                _hasItems = value;
                OnPropertyChanged();
            }
        }

        private Guid _currentStatsQuery;

        public Guid CurrentStatsQuery
        {
            get { return _currentStatsQuery; }
            set
            {
                if (_currentStatsQuery == value) return;
                _currentStatsQuery = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Id of the latest summary lookup. LookupTimeslipSummaries replaces it, and
        /// SetupTimesheetDisplay drops any reply tagged with another id, so a reply for a day
        /// already left is not shown.
        /// </summary>
        private Guid _currentSummariesId
        {
            get { return _currentSummariesId_id; }
            set
            {
                if (_currentSummariesId_id == value) return;
                _currentSummariesId_id = value;
                OnPropertyChanged();
            }
        }

        private Guid _currentSummariesId_id;

        private bool _isFullMode;

        /// <summary>
        /// Set from Cfg and true when either IsFullMode or IsRVMobile is configured. It is read by
        /// the manage button, the phone-icon stream and the create command, and it chooses which
        /// week page ShowFavouritesCommand opens.
        /// </summary>
        public bool IsFullMode
        {
            get { return _isFullMode; }
            private set
            {
                if (_isFullMode == value) return;
                _isFullMode = value;
                OnPropertyChanged();
            }
        }

        private bool _isRVMobile;

        /// <summary>
        /// Copied from Cfg; in Configure it also forces IsFullMode on.
        /// </summary>
        public bool IsRVMobile
        {
            get { return _isRVMobile; }
            private set {
                if (_isRVMobile == value) return;
                _isRVMobile = value;
                OnPropertyChanged();
            }
        }

        private ObservableCollectionFast<TimesheetCellModel> _timesheetItems;

        /// <summary>
        /// Bound list of the day's cells. UpdateTimeslips rebuilds it on the UI scheduler, and it
        /// is cleared when a timeslip is created.
        /// </summary>
        public ObservableCollectionFast<TimesheetCellModel> TimesheetItems
        {
            get { return _timesheetItems; }
            set
            {
                if (Equals(TimesheetItems, value)) return;
                _timesheetItems = value;
                OnPropertyChanged();
            }
        }

        private ICommand _supportCommand;

        public ICommand SupportCommand
        {
            get { return _supportCommand; }
            set
            {
                if (Equals(_supportCommand, value)) return;
                _supportCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _nextDayCommand;

        public ICommand NextDayCommand
        {
            get { return _nextDayCommand; }
            private set
            {
                if (Equals(_nextDayCommand, value)) return;
                _nextDayCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _previousDayCommand;

        public ICommand PreviousDayCommand
        {
            get { return _previousDayCommand; }
            private set
            {
                if (Equals(_previousDayCommand, value)) return;
                _previousDayCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _manageCommand;

        public ICommand ManageCommand
        {
            get { return _manageCommand; }
            private set
            {
                if (Equals(_manageCommand, value)) return;
                _manageCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _timesheetSelected;

        public ICommand TimesheetSelected
        {
            get { return _timesheetSelected; }
            protected set
            {
                if (Equals(_timesheetSelected, value)) return;
                _timesheetSelected = value;
                OnPropertyChanged();
            }
        }

        private ICommand _openDatePickerCommand;

        public ICommand OpenDatePickerCommand
        {
            get { return _openDatePickerCommand; }
            private set
            {
                if (Equals(_openDatePickerCommand, value)) return;
                _openDatePickerCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _markUnMarkCommand;

        public ICommand MarkUnMarkCommand
        {
            get { return _markUnMarkCommand; }
            private set
            {
                if (Equals(_markUnMarkCommand, value)) return;
                _markUnMarkCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _showStatisticsCommand;

        public ICommand ShowStatisticsCommand
        {
            get { return _showStatisticsCommand; }
            private set
            {
                if (Equals(_showStatisticsCommand, value)) return;
                _showStatisticsCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _refreshTimeslipsCommand;

        public ICommand RefreshTimeslipsCommand
        {
            get { return _refreshTimeslipsCommand; }
            private set
            {
                if (Equals(_refreshTimeslipsCommand, value)) return;
                _refreshTimeslipsCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _createTimeslipCommand;

        public ICommand CreateTimeslipCommand
        {
            get { return _createTimeslipCommand; }
            private set
            {
                if (Equals(_createTimeslipCommand, value)) return;
                _createTimeslipCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _phoneCallActivityCommand;

        public ICommand PhoneCallActivityCommand
        {
            get { return _phoneCallActivityCommand; }
            private set
            {
                if (Equals(_phoneCallActivityCommand, value)) return;
                _phoneCallActivityCommand = value;
                OnPropertyChanged();
            }
        }

        private bool _showPhoneCallActivity;

        /// <summary>
        /// First set by Configure, then driven by the stream in SetupNavigationBarCommands; both
        /// paths keep it false on Windows.
        /// </summary>
        public bool ShowPhoneCallActivity
        {
            get { return _showPhoneCallActivity; }
            private set
            {
                if (_showPhoneCallActivity == value) return;
                _showPhoneCallActivity = value;
                OnPropertyChanged();
            }
        }

        private ICommand _settingsCommand;

        public ICommand SettingsCommand
        {
            get { return _settingsCommand; }
            private set
            {
                if (Equals(_settingsCommand, value)) return;
                _settingsCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _showFavouritesCommand;

        public ICommand ShowFavouritesCommand
        {
            get { return _showFavouritesCommand; }
            protected set
            {
                if (Equals(_showFavouritesCommand, value)) return;
                _showFavouritesCommand = value;
                OnPropertyChanged();
            }
        }

        private string _showFavouritesTitle;

        public string ShowFavouritesTitle
        {
            get { return _showFavouritesTitle; }
            private set
            {
                if (string.Equals(_showFavouritesTitle, value, StringComparison.Ordinal)) return;
                _showFavouritesTitle = value;
                OnPropertyChanged();
            }
        }

        private bool _finishedLoading;

        /// <summary>
        /// False from the moment a lookup is issued until its matching reply has been displayed.
        /// </summary>
        public bool FinishedLoading
        {
            get { return _finishedLoading; }
            set
            {
                if (_finishedLoading == value) return;
                _finishedLoading = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Whether any visible cell is marked for submission; it starts false and ToggleOfSubmit
        /// pushes each new value.
        /// </summary>
        private readonly BehaviorSubject<bool> _canSubmit;

        /// <summary>
        /// Each date pushed here triggers LookupTimeslipSummaries. Being a BehaviorSubject, it
        /// replays its current date to a new subscriber, and that replay makes the first lookup. It
        /// is created in SetupTimesheetListAndSearch.
        /// </summary>
        public BehaviorSubject<DateTime> TimesheetsQuery
        {
            get { return _timesheetsQuery; }
            private set
            {
                if (Equals(_timesheetsQuery, value)) return;
                _timesheetsQuery = value;
                OnPropertyChanged();
            }
        }

        private BehaviorSubject<DateTime> _timesheetsQuery;

        /// <summary>
        /// Defaults to full mode, not RV mobile and no date; Configure reads a missing date as now.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public DateTime? CurrentDate { get; set; }
            public bool IsFullMode { get; set; }
            public bool IsRVMobile { get; set; }

            public Cfg()
            {
                IsFullMode = true;
                IsRVMobile = false;
            }
        }

        /// <summary>
        /// Creates the empty item list and the submit subject at construction, so bindings and
        /// ToggleOfSubmit have non-null targets.
        /// </summary>
        public TimesheetListPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            TimesheetItems = new ObservableCollectionFast<TimesheetCellModel>();

            PageTitle = "Timesheet";

            _canSubmit = new BehaviorSubject<bool>(false);
            CurrentStatsQuery = Guid.NewGuid();
        }

        public void Configure(Cfg cfg)
        {
            // The phone icon's first visibility uses cfg.IsFullMode alone. IsRVMobile then forces
            // full mode on: IsFullMode false with IsRVMobile true still gives full mode.
            ShowPhoneCallActivity = Device.OS != TargetPlatform.Windows && cfg.IsFullMode;
            SelectedDate = cfg.CurrentDate ?? DateTime.Now;
            SelectedMonth = (cfg.CurrentDate ?? DateTime.Now).GetFirstDayOfMonth();
            IsRVMobile = cfg.IsRVMobile;
            IsFullMode = cfg.IsFullMode || cfg.IsRVMobile;
            ShowFavouritesTitle = "Home";
        }

        public override IObservable<IDisposable> ShowLongRunning()
        {
            // Runs every setup step on show and returns the CompositeDisposable, so disposing it
            // on hide ends the subscriptions registered with it.
            return RrObservable.Create(
                () =>
                {
                    var onHide = new System.Reactive.Disposables.CompositeDisposable();

                    SupportCommand = _publish
                        .OnExecute(_ => _nav.Push<SupportEmailPageModel>(false))
                        .DisposedBy(onHide);

                    IsLookingUpTimesheets = false;

                    SetupNavigationBarCommands(onHide);
                    SetupTimesheetStatistics(onHide);
                    // The display is subscribed before the list's first lookup is issued, so a
                    // quick reply is not missed.
                    SetupTimesheetDisplay(onHide);
                    // Creates TimesheetsQuery, which the day reaction wired next pushes into.
                    // Subscribing to it issues the first lookup for SelectedDate at once.
                    SetupTimesheetListAndSearch(onHide);
                    SetupCurrentDayToggles(onHide);
                    SetupSettingsAndShowFavsToggle();
                    SetupPopNavigationReactions(onHide);

                    return onHide;
                });
        }

        private void SetupTimesheetDisplay(System.Reactive.Disposables.CompositeDisposable onHide)
        {
            // For each summary reply matching the current lookup id, builds one cell per summary,
            // each with a callback that publishes SubmitSwitchToggled. It hands the cells to
            // UpdateTimeslips, then sums seconds and units for the day's total.
            _app.Timesheet.TimesheetSubscription
                .Where(s => s is TimeslipSummaryQuery && s.QueryId == _currentSummariesId)
                .UpdateUIWith(s =>
                {
                    var query = s as TimeslipSummaryQuery;
                    UpdateTimeslips(query.TimeslipSummary.TimeslipSummaries.Select(i => new TimesheetCellModel(i,
                        t => _publish(new SubmitSwitchToggled()), _app.Settings.TimeCaptureMode, _app.Settings.ShowNoteOnTimeslip)));

                    // Example: summaries of 5400 s and 1800 s give 2 h, shown as " 2:00". Null
                    // Units count as 0 in the unit sum.
                    var time = TimeSpan.FromSeconds(query.TimeslipSummary.TimeslipSummaries.Sum(t => t.TimeWorkedSeconds));
                    var units = query.TimeslipSummary.TimeslipSummaries.Sum(t => t.Units ?? 0);
                    if (_app.Settings.TimeCaptureMode == TimeMode.Duration)
                    {
                        // Hours use TotalHours only from 24 hours up, because TimeSpan.Hours wraps
                        // at 24. For example, 26 h 15 m shows as " 26.25:15" (fractional
                        // TotalHours), and 9 h 5 m shows as " 9:05". CreateTimeslipCommand reads
                        // the numeric total kept alongside this text.
                        _totalHoursForDay = (decimal)time.TotalHours;
                        TotalForDay = @" {0}:{1}".FormatWith(time.TotalHours >= 24 ? time.TotalHours : time.Hours, time.ToString("mm"));
                    }
                    else
                    {
                        // Units mode does not update _totalHoursForDay; the create command reads
                        // the count back from this text instead. For example, 7 units give "7"
                        // followed by the Units resource text.
                        TotalForDay = $"{units} {AppResources.Units}";
                    }

                    // Set after the total, marking the current lookup as displayed.
                    FinishedLoading = true;

                }).Until(OnError).DisposedBy(onHide);
        }

        private void SetupNavigationBarCommands(System.Reactive.Disposables.CompositeDisposable onHide)
        {
            // Visible only when full mode and the ShowPhoneCallButton setting are both on.
            // DistinctUntilChanged skips settings updates that leave that flag unchanged, and
            // ObserveOn moves the property write to the UI scheduler.
            var canShowPhoneIcon = this.OnReaction(p => p.IsFullMode, true, null)
                .CombineLatest(_app.Settings.Stream
                    .DistinctUntilChanged(s => s.ShowPhoneCallButton)
                    .Select(s => s.ShowPhoneCallButton),
                (fullMode, showPhone) => fullMode && showPhone)
                .ObserveOn(RxRvApp.UIScheduler)
                .Do(isVisible =>
                {
                    ShowPhoneCallActivity = isVisible && Device.OS != TargetPlatform.Windows;
                });

            // Subscribing here keeps ShowPhoneCallActivity in step until hide; the same stream is
            // also handed to PhoneCallActivityCommand below.
            canShowPhoneIcon
                .Until(OnError).DisposedBy(onHide);

            // The warning flag needs ShowWarningOnExceedingHours and compares the day's hours with
            // StandardHoursPerDay. In duration mode it uses _totalHoursForDay, so 8.5 against 8
            // gives true. In units mode it parses the count from TotalForDay and divides by
            // UnitsPerHour, so 90 units at 10 per hour give 9, and a null TotalForDay counts as 0.
            CreateTimeslipCommand = _publish.OnExecute(_ => _nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(
                    new TimeslipPageModel.Cfg
                    {
                        StartDate = SelectedDate,
                        ShouldToastValidationWarning =
                            _app.Settings.TimeCaptureMode == TimeMode.Duration
                        ? _app.Settings.ShowWarningOnExceedingHours && _totalHoursForDay >= _app.Settings.StandardHoursPerDay
                        : _app.Settings.ShowWarningOnExceedingHours && (decimal)(int.Parse((TotalForDay ?? "0").Split(' ')[0]) / _app.Settings.UnitsPerHour) >= _app.Settings.StandardHoursPerDay
                    }, false),
                    this.OnReaction(p => p.IsFullMode, true, null));

            PhoneCallActivityCommand = _publish.OnExecute(_ => _nav.Push<PhoneCallTimerTabbedPageModel>(false),
                canShowPhoneIcon);
        }

        private void SetupCurrentDayToggles(System.Reactive.Disposables.CompositeDisposable onHide)
        {
            // Three sources pick the date: a day-change message (observed on the UI scheduler), a
            // date chosen in the picker, and a refresh, which re-issues SelectedDate. Each one
            // sets SelectedDate and pushes the date into TimesheetsQuery, starting a new lookup.
            this.OnReactionTo<TimeslipDayChanged>(RxRvApp.UIScheduler)
                .Select(p => p.Date)
                .Merge(this.OnReactionTo<DatePickerPageModel.PickerDateSelected>().Select(p => p.Selected))
                .Merge(this.OnReactionTo<RefreshTimesheetList>()
                .Select(_ => SelectedDate))
                .Do(selected => OnVerbose("Current date: {0}", selected))
                .Do(selected =>
                {
                    SelectedDate = selected;
                    TimesheetsQuery.OnNext(selected);
                })
                .Until(OnError).DisposedBy(onHide);

            // The command parameter must be a boxed DateTime, or the cast throws. The published
            // TimeslipDayChanged flows back through the reaction above; for example, Next on 31
            // Jan gives 1 Feb.
            NextDayCommand = _publish.OnExecute(currentDate => new TimeslipDayChanged { Date = ((DateTime)currentDate).AddDays(1) });
            PreviousDayCommand = _publish.OnExecute(currentDate => new TimeslipDayChanged { Date = ((DateTime)currentDate).AddDays(-1) });
            OpenDatePickerCommand = _publish.OnExecute(_ => _nav.Push<DatePickerPageModel, DatePickerPageModel.Cfg>(new DatePickerPageModel.Cfg
            {
                From = SelectedDate,
                IsFullMode = IsFullMode
            }, false));
            // Once a date is picked, the picker page is popped.
            this.OnReactionTo<DatePickerPageModel.PickerDateSelected>()
                .Do(_ => _publish(_nav.Pop(false)))
                .Until(OnError).DisposedBy(onHide);
        }

        private void SetupSettingsAndShowFavsToggle()
        {
            // Opens settings with a SelectTimePageModel config whose BaseTime comes from
            // DefaultDurationMinutes, e.g. 30 gives 00:30:00.
            SettingsCommand = _publish.OnExecute(_ => _nav.Push<SettingsPageModel, SettingsPageModel.Cfg>(
                    new SettingsPageModel.Cfg
                    {
                        SettingsCfg = new object[]
                        {
                            new SelectTimePageModel.Cfg
                            {
                                BaseTime = TimeSpan.FromMinutes(_app.Settings.DefaultDurationMinutes)
                            }
                        }
                    }, false));

            // handle show/hide fav
            ShowFavouritesCommand = _publish
            .OnExecute(atDate =>
                {
                        // Swaps the page rather than pushing. Outside the Mobile build it shows
                        // the week browser, using the full or compact page model by IsFullMode; in
                        // the Mobile build it shows the main page. Each target receives
                        // SelectedDate.
                        if(AppConst.AppVersion != AppType.Mobile)
                        return IsFullMode
                            ? _nav.Swap<BrowseWeekPage, BrowseWeekFullPageModel, BrowseWeekPageModel.Cfg>(new BrowseWeekPageModel.Cfg
                            {
                                CurrentDate = SelectedDate
                            }, false)
                            : _nav.Swap<BrowseWeekPage, BrowseWeekPageModel, BrowseWeekPageModel.Cfg>(new BrowseWeekPageModel.Cfg
                            {
                                CurrentDate = SelectedDate
                            }, false);
                        else
                            return _nav.Swap<MainPage, MainPageModel, MainPageModel.Cfg>(new MainPageModel.Cfg
                            {
                                CurrentDate = SelectedDate
                            }, false);
                    });
        }

        private void SetupTimesheetListAndSearch(System.Reactive.Disposables.CompositeDisposable onHide)
        {
            // The parameter must be a TimesheetCellModel. Unsynced timeslips open in create mode,
            // and a matter is required when the timeslip is unsynced or already has a non-zero
            // MatterID (null counts as 0). After navigating, the cell's submit switch is flipped.
            TimesheetSelected = RxnCommand.Create(current =>
            {
                var timeslip = ((TimesheetCellModel)current).Timeslip;
                _publish(_nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(new TimeslipPageModel.Cfg
                    {
                        IsCreateMode = !timeslip.IsSynced,
                        Timeslip = timeslip,
                        RequireMatter = !timeslip.IsSynced || timeslip.MatterID.GetValueOrDefault() != 0,
                        ShouldToastValidationWarning = false
                    }, false));
                var item = (TimesheetCellModel)current;
                item.SubmitSwitchToggled = !item.SubmitSwitchToggled;
            });

            // A created timeslip empties the list; the reaction runs on the UI scheduler because
            // TimesheetItems is bound.
            this.OnReactionTo<TimeslipPageModel.TimeslipCreated>(RxRvApp.UIScheduler)
                .Do(_ => TimesheetItems.Clear())
                .Until(OnError).DisposedBy(onHide);

            // handle loading of timeslips here
            TimesheetsQuery = new BehaviorSubject<DateTime>(SelectedDate).DisposedBy(onHide);
            // Subscribing to the BehaviorSubject replays SelectedDate at once, so this line issues
            // the first lookup.
            TimesheetsQuery.Subscribe(LookupTimeslipSummaries).DisposedBy(onHide);

            // The refresh message is handled in SetupCurrentDayToggles, which re-queries
            // SelectedDate.
            RefreshTimeslipsCommand = _publish.OnExecute(new RefreshTimesheetList());

            // Day changes also reach TimesheetsQuery here. Each push cancels the prior lookup, so
            // only the reply for the newest id is displayed.
            this.OnReactionTo<TimeslipDayChanged>()
                            .Do(s => TimesheetsQuery.OnNext(s.Date))
                            .Until(OnError).DisposedBy(onHide);

            // update timeslips when a timeslip is updated outside here
            _app.Timesheet.TimesheetSubscription
                .Where(s => s is TimeslipCommandResult)
                .Subscribe(r => TimesheetsQuery.OnNext(SelectedDate))
                .DisposedBy(onHide);
        }

        private void LookupTimeslipSummaries(DateTime date)
        {
            // Cancels the previous lookup before replacing its id; SetupTimesheetDisplay matches
            // replies against the new id. The requested range covers one day, from date to date.
            _app.CancelQuery(_currentSummariesId);
            
            _currentSummariesId = Guid.NewGuid();
            FinishedLoading = false;

            _app.Timesheet.LookupTimeslipSummaries(date, date, _currentSummariesId);
        }

        private void SetupTimesheetStatistics(System.Reactive.Disposables.CompositeDisposable onHide)
        {
            // Keeps SelectedMonth on the first of SelectedDate's month and writes it only when the
            // month changes. Moving from 30 Jan to 2 Feb sets it to 1 Feb, while 3 Feb then leaves
            // it alone.
            this.OnReaction(d => d.SelectedDate, true, null)
                .Where(day =>
                {
                    var firstOfMonth = day.GetFirstDayOfMonth();
                    return SelectedMonth != firstOfMonth;
                })
                .Do(day => SelectedMonth = day.GetFirstDayOfMonth())
                .Until(OnError).DisposedBy(onHide);

            // The parameter must be a boxed DateTime; a Done message from the statistics page pops
            // that page.
            ShowStatisticsCommand = _publish.OnExecute(currentDate => _nav.Push<TimesheetStatisticsPageModel, TimesheetStatisticsPageModel.Cfg>(new TimesheetStatisticsPageModel.Cfg
            {
                Date = (DateTime)currentDate
            }, false));

            this.OnReactionTo<TimesheetStatisticsPageModel.Done>()
                .Do(_ => _publish(_nav.Pop(false)))
                .Until(OnError).DisposedBy(onHide);
        }

        public override void BackgroundShow()
        {
            // Publishing a day change for today moves the list to today and reloads it through the
            // day-change reactions set up in ShowLongRunning.
            _publish(new TimeslipDayChanged { Date = DateTime.Today });
        }

        private void SetupPopNavigationReactions(System.Reactive.Disposables.CompositeDisposable onHide)
        {
            // A picked date, a created timeslip or a closed timeslip each pop the stack back to
            // this page's type.
            var popEvents = new[]
            {
                typeof(DatePickerPageModel.PickerDateSelected),
                typeof(TimeslipPageModel.TimeslipCreated),
                typeof(TimeslipClosed)
            };

            this.OnReaction()
                .Where(e => popEvents.Contains(e.GetType()))
                .Do(_ => _publish(_nav.PopTo(GetType(), false)))
                .Until(OnError).DisposedBy(onHide);
        }

        #region Update Logic

        private void UpdateTimeslips(IEnumerable<TimesheetCellModel> timeslips)
        {
            // Sorting by start, end and id runs on the calling thread, and the rebuild is
            // scheduled on the UI scheduler. Cells whose Timeslip.Id is already listed are
            // skipped, so the first of each id in sort order wins; two cells with id 7 leave one.
            var sortedItems = timeslips.OrderBy(c => c.Timeslip.StartTime).ThenBy(c => c.Timeslip.EndTime)
                .ThenBy(c => c.Timeslip.Id).ToList();

            RxRvApp.UIScheduler.Schedule(() =>
            {
                TimesheetItems.Clear();
                foreach (var timeslip in sortedItems)
                {
                    if(TimesheetItems.All(s => s.Timeslip.Id != timeslip.Timeslip.Id))
                        TimesheetItems.Add(timeslip);
                }

                // The item flag, manage button and mark label are then recomputed from the rebuilt
                // list.
                HasItems = TimesheetItems.Count > 0;
                CalculateShowSubmit(TimesheetItems.Any(t => !t.Timeslip.IsSynced));
                ToggleOfSubmit();
            });
        }

        private TimeslipSummariesQuery GetTimesheetListQuery(DateTime selectedDate)
        {
            // Clears the list and returns a summaries query covering only selectedDate.
            OnVerbose("Got new query filter {0}", selectedDate);

            TimesheetItems.Clear();

            var query = new TimeslipSummariesQuery
            {
                From = selectedDate,
                To = selectedDate
            };

            return query;
        }

        protected TimesheetCellModel[] ArrangeTimeslips(TimeslipSummary[] timeslips)
        {
            // Returns an empty array when AnyItems finds none. Otherwise it keeps summaries whose
            // ItemDate falls on SelectedDate's calendar day, ignoring time, and wraps each in a
            // cell the same way SetupTimesheetDisplay does.
            if (!timeslips.AnyItems())
            {
                return new TimesheetCellModel[0];
            }

            return
                timeslips.Where(o => o.ItemDate.Date == SelectedDate.Date)
                    .Select(
                        ts =>
                            new TimesheetCellModel(ts, t => _publish(new SubmitSwitchToggled()),
                                _app.Settings.TimeCaptureMode, _app.Settings.ShowNoteOnTimeslip))
                    .ToArray();
        }

        private void CalculateShowSubmit(bool anyNotSubmitted)
        {
            // An unsynced item in compact mode still leaves the manage button disabled.
            EnableManageButton = anyNotSubmitted && IsFullMode;
        }

        private void ToggleOfSubmit()
        {
            if (TimesheetItems == null) return;
            // Counts cells that are both marked and showing the switch. Three such cells give
            // "Unmark (3)" and push true; none gives "Mark" and pushes false.
            var count = TimesheetItems.Count(o => o.SubmitSwitchToggled && o.SubmitSwitchVisible);

            if (count == 0)
            {
                MarkedText = "Mark";
                _canSubmit.OnNext(false);
            }
            else
            {
                MarkedText = $"Unmark ({count})";
                _canSubmit.OnNext(true);
            }
        }

        #endregion

        #region events

        /// <summary>
        /// This class and those below are messages passed through _publish; this one carries a
        /// cell.
        /// </summary>
        public class ShowTimeslipDetails : IAction
        {
            public TimesheetCellModel Timeslip { get; private set; }

            public ShowTimeslipDetails(TimesheetCellModel timeslip)
            {
                Timeslip = timeslip;
            }
        }

        public class TimesheetCategoryChanged : IAction
        {
            public FilterOptions Filter { get; private set; }

            /// <summary>
            /// The parameterless form leaves Filter null.
            /// </summary>
            public TimesheetCategoryChanged()
            {
            }

            public TimesheetCategoryChanged(FilterOptions filter)
            {
                Filter = filter;
            }
        }

        /// <summary>
        /// Published by the day commands and by BackgroundShow. Two reactions consume it, and both
        /// push Date into TimesheetsQuery.
        /// </summary>
        public class TimeslipDayChanged : IAction
        {
            public DateTime Date { get; set; }
        }

        /// <summary>
        /// Published by the callback given to each cell in SetupTimesheetDisplay and
        /// ArrangeTimeslips.
        /// </summary>
        public class SubmitSwitchToggled : IAction
        {
        }

        public class MarkSwitchToggled : IAction
        {
        }

        public class ShowNextPage : IAction
        {
        }

        /// <summary>
        /// Published by RefreshTimeslipsCommand; the day reaction maps it to SelectedDate.
        /// </summary>
        public class RefreshTimesheetList : IAction
        {
        }

        public class TsEquals : IEqualityComparer<TimesheetCellModel>
        {
            /// <summary>
            /// Treats two cells as equal when their timeslips share an Id, the same rule
            /// UpdateTimeslips uses to skip duplicates.
            /// </summary>
            public bool Equals(TimesheetCellModel x, TimesheetCellModel y)
            {
                return x.Timeslip.Id == y.Timeslip.Id;
            }

            public int GetHashCode(TimesheetCellModel obj)
            {
                return obj.GetHashCode();
            }
        }

        #endregion
    }
}
