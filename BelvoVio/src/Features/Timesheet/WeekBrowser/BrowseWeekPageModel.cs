/*
 * Drives a week-based timesheet screen: it tracks a current date, keeps a seven-day strip of
 * booked hours for that date's week, and offers grids of activity buttons and menu buttons that
 * open timeslip, timer, phone-call, date-range or drafts pages. Configure seeds the date, grid
 * column count and error weekdays that the later pipelines read. Show wires the simple navigation
 * commands, and ShowLongRunning builds the reactive pipelines for days, matters, activities and
 * the week summary, all tied to one CompositeDisposable. CurrentDate is the hub: commands and
 * events change it, and a change outside the loaded week refreshes the strip and requests a new
 * summary. Replies arrive through the shared timesheet subscription and are written back into the
 * existing day objects, menu buttons and draft list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.BelvoVio.Domain;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Common.Client.Reactions.Interfaces;
using MelnoMex.Interfaces.Client.Events;

using BelvoVio.GraphQL.Client.Query.Result;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Models.Timesheet;

using BelvoVio.Common;
using BelvoVio.Controls;

using BelvoVio.Features;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;

using BelvoVio.Features.Branding;
using BelvoVio.Features.Settings;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Support;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Matters.MatterList;
using BelvoVio.Features.BelvoVio_Mobile.Timers;
using BelvoVio.Features.Timesheet.Drafts;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.Features.Timesheet.TimesheetList;
using BelvoVio.Features.Authentication;
using BelvoVio.Features.Timesheet.PhoneCallTimer;
using BelvoVio.Features.Timesheet.WeekBrowser;
using System.ComponentModel;
using BelvoVio.GraphQL;
using BelvoVio.GraphQL.App;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.Timesheet.WeekBrowser
{
    /// <summary>
    /// A page model that receives its settings through Configure(Cfg) and builds its commands and
    /// pipelines when shown. Every pipeline it builds ends on a disposable that is returned to the
    /// caller.
    /// </summary>
    public class BrowseWeekPageModel : RxnViewModel, IViewModelWithCfg<BrowseWeekPageModel.Cfg>
    {
        // Fields
        private ITimesheetActivityProvider _timesheetActivities;
        /// <summary>
        /// Chooses the tabbed matter list over the plain one, and whether the menu-button pipeline
        /// is built at all. It is read when Configure and SetupActivityButtons run, so a later
        /// change does not rebuild that pipeline.
        /// </summary>
        private bool _isFullMode;
        private bool _showMatterSelection;
        private DateTime _currentDate;
        private string _currentDay;
        /// <summary>
        /// Holds the Monday of the week whose summary was last requested. It stays null until the
        /// week pipeline first runs, and it lets moves within that week skip a reload.
        /// </summary>
        private DateTime? _currentStartOfWeek;
        private bool _isLookingUpSummary;
        private MatterSummary _currentMatter;
        private ActivityInfo[] _activities;
        private ActivityInfo[] _defaultActivities;
        private MenuButton[] _menuButtons;
        /// <summary>
        /// Holds the hash of the JSON form of the activity set the menu buttons were last built
        /// from. An emission with the same hash leaves MenuButtons alone.
        /// </summary>
        private int _menuHash;
        private bool _canCreateTimeslip;
        private TimeSpan _currentDuration;
        private TimeslipForDayInfo[] _hoursForDaysInWeek;
        /// <summary>
        /// Lists the weekdays that are flagged as errors when they fall in the past and carry no
        /// recorded time.
        /// </summary>
        private DayOfWeek[] _pastDaysAsError;
        /// <summary>
        /// Sets the number of grid columns. It multiplies the free row count to cap how many
        /// activity buttons the grid shows.
        /// </summary>
        private int _colCount;
        private ICommand _selectMatterCommand;
        private ICommand _settingsCommand;
        private ICommand _activitySelectedCommand;
        private ICommand _showTimesheetCommand;
        private ICommand _nextWeekCommand;
        private ICommand _previousWeekCommand;
        private ICommand _openDatePickerCommand;
        private ICommand _changeToDayCommand;
        private ICommand _logoutCommand;
        private ICommand _enabledDisableCacheCommand;
        private ICommand _supportCommand;
        private double _activityGridWidth;
        private string _appName;
        /// <summary>
        /// Holds the draft timeslips from the latest draft query. Their count feeds Draft menu
        /// badges, and a non-empty set sends default activity buttons to the drafts list.
        /// </summary>
        private IEnumerable<TimeslipSummary> _drafts;

        // Properties
        public bool IsFullMode { get => _isFullMode; set { if (_isFullMode == value) return; _isFullMode = value; OnPropertyChanged(); } }
        public bool ShowMatterSelection { get => _showMatterSelection; set { if (_showMatterSelection == value) return; _showMatterSelection = value; OnPropertyChanged(); } }

        /// <summary>
        /// A change to this property is observed by the week pipeline in SetupWeekBrowser, which
        /// reloads the strip once the date leaves the loaded week.
        /// </summary>
        public DateTime CurrentDate { get => _currentDate; private set { if (_currentDate.Equals(value)) return; _currentDate = value; OnPropertyChanged(); } }
        public string CurrentDay { get => _currentDay; set { if (string.Equals(_currentDay, value, StringComparison.Ordinal)) return; _currentDay = value; OnPropertyChanged(); } }
        /// <summary>
        /// The setter compares through the property getter, which returns the same field, so the
        /// effect is a plain change check.
        /// </summary>
        public DateTime? CurrentStartOfWeek { get => _currentStartOfWeek; private set { if (Nullable.Equals(CurrentStartOfWeek, value)) return; _currentStartOfWeek = value; OnPropertyChanged(); } }
        public bool IsLookingUpSummary { get => _isLookingUpSummary; set { if (_isLookingUpSummary == value) return; _isLookingUpSummary = value; OnPropertyChanged(); } }
        public MatterSummary CurrentMatter { get => _currentMatter; private set { if (object.Equals(_currentMatter, value)) return; _currentMatter = value; OnPropertyChanged(); } }

        /// <summary>
        /// Holds the grid buttons that are not default buttons. Two writers set it: the clipped
        /// activity pipeline, and the local settings-table watcher, which assigns the settings'
        /// buttons directly.
        /// </summary>
        public ActivityInfo[] Activities { get => _activities; private set { if (Equals(Activities, value)) return; _activities = value; OnPropertyChanged(); } }
        /// <summary>
        /// Holds the activities flagged DefaultButton. A change to it feeds the activityButtons
        /// count that reserves one grid row.
        /// </summary>
        public ActivityInfo[] DefaultActivities { get => _defaultActivities; private set { if (Equals(DefaultActivities, value)) return; _defaultActivities = value; OnPropertyChanged(); } }
        public MenuButton[] MenuButtons { get => _menuButtons; set { if (Equals(MenuButtons, value)) return; _menuButtons = value; OnPropertyChanged(); } }
        /// <summary>
        /// The value is a string hash, not a count. It only decides whether MenuButtons needs
        /// rebuilding.
        /// </summary>
        public int MenuHash { get => _menuHash; set { if (_menuHash == value) return; _menuHash = value; OnPropertyChanged(); } }
        public bool CanCreateTimeslip { get => _canCreateTimeslip; private set { if (_canCreateTimeslip == value) return; _canCreateTimeslip = value; OnPropertyChanged(); } }
        public TimeSpan CurrentDuration { get => _currentDuration; set { if (_currentDuration.Equals(value)) return; _currentDuration = value; OnPropertyChanged(); } }

        /// <summary>
        /// Always holds seven Monday-to-Sunday entries. The week pipeline mutates these objects in
        /// place rather than swapping the array, so bindings stay attached.
        /// </summary>
        public TimeslipForDayInfo[] HoursForDaysInWeek { get => _hoursForDaysInWeek; set { if (Equals(HoursForDaysInWeek, value)) return; _hoursForDaysInWeek = value; OnPropertyChanged(); } }
        /// <summary>
        /// Copied from Cfg.PastDaysAsError by Configure.
        /// </summary>
        public DayOfWeek[] PastErrorDays { get => _pastDaysAsError; private set { if (Equals(PastErrorDays, value)) return; _pastDaysAsError = value; OnPropertyChanged(); } }

        /// <summary>
        /// Read each time the grid filter runs, so it should be set through Configure before
        /// ShowLongRunning.
        /// </summary>
        public int ColCount { get => _colCount; private set { if (_colCount == value) return; _colCount = value; OnPropertyChanged(); } }

        // Reactions
        public ICommand SelectMatterCommand { get => _selectMatterCommand; protected set { if (Equals(_selectMatterCommand, value)) return; _selectMatterCommand = value; OnPropertyChanged(); } }
        /// <summary>
        /// Every command below is created with _publish.OnExecute in Show or a Setup method. It is
        /// replaced each time the page shows, and the change notification rebinds the view.
        /// </summary>
        public ICommand SettingsCommand { get => _settingsCommand; private set { if (Equals(_settingsCommand, value)) return; _settingsCommand = value; OnPropertyChanged(); } }
        public ICommand ActivitySelectedCommand { get => _activitySelectedCommand; private set { if (Equals(_activitySelectedCommand, value)) return; _activitySelectedCommand = value; OnPropertyChanged(); } }
        public ICommand ShowTimesheetCommand { get => _showTimesheetCommand; protected set { if (Equals(_showTimesheetCommand, value)) return; _showTimesheetCommand = value; OnPropertyChanged(); } }
        public ICommand NextWeekCommand { get => _nextWeekCommand; private set { if (Equals(_nextWeekCommand, value)) return; _nextWeekCommand = value; OnPropertyChanged(); } }
        public ICommand PreviousWeekCommand { get => _previousWeekCommand; private set { if (Equals(_previousWeekCommand, value)) return; _previousWeekCommand = value; OnPropertyChanged(); } }
        public ICommand OpenDatePickerCommand { get => _openDatePickerCommand; private set { if (Equals(_openDatePickerCommand, value)) return; _openDatePickerCommand = value; OnPropertyChanged(); } }
        public ICommand ChangeToDayCommand { get => _changeToDayCommand; private set { if (Equals(_changeToDayCommand, value)) return; _changeToDayCommand = value; OnPropertyChanged(); } }
        public ICommand LogoutCommand { get => _logoutCommand; set { if (Equals(_logoutCommand, value)) return; _logoutCommand = value; OnPropertyChanged(); } }
        public ICommand EnabledDisableCacheCommand { get => _enabledDisableCacheCommand; private set { if (Equals(_enabledDisableCacheCommand, value)) return; _enabledDisableCacheCommand = value; OnPropertyChanged(); } }
        public ICommand SupportCommand { get => _supportCommand; set { if (Equals(_supportCommand, value)) return; _supportCommand = value; OnPropertyChanged(); } }
        /// <summary>
        /// Taken once from the main page width in the constructor and not updated afterwards in
        /// this class.
        /// </summary>
        public double ActivityGridWidth { get => _activityGridWidth; private set { if (_activityGridWidth == value) return; _activityGridWidth = value; OnPropertyChanged(); } }

        public string AppName { get => _appName; set { if (string.Equals(_appName, value, StringComparison.Ordinal)) return; _appName = value; OnPropertyChanged(); } }

        /// <summary>
        /// The property is private but still raises a change notification. Drafts keeps the raw
        /// enumerable from the query result, so each Count or Any call enumerates it again.
        /// </summary>
        private IEnumerable<TimeslipSummary> Drafts { get => _drafts; set { if (Equals(Drafts, value)) return; _drafts = value; OnPropertyChanged(); } }

        // Contructors
        public BrowseWeekPageModel(AppController app, INavigationService<IRxnPageModel> nav, ITimesheetActivityProvider timesheetActivities, IAppBrand brand)
            : base(app, nav)
        {
            // Application.Current.MainPage must already exist when this model is constructed,
            // because its width is read here.
            ActivityGridWidth = Xamarin.Forms.Application.Current.MainPage.Width;
            _timesheetActivities = timesheetActivities;
            AppName = brand.AppName;
        }

        #region Setup Pipeline

        /// <summary>
        /// Only stores values; no pipeline exists yet at this point. ShowLongRunning reads
        /// ColCount, PastErrorDays and CurrentDate when it builds the grid and week strip.
        /// </summary>
        public void Configure(Cfg cfg)
        {
            // The matter selector is shown only in the simple mode, based on IsFullMode at the
            // moment Configure runs.
            ShowMatterSelection = !IsFullMode;
            ColCount = cfg.ColCount;
            PastErrorDays = cfg.PastDaysAsError;
            // A null CurrentDate falls back to today at midnight. For example, a call at 14:05 on
            // a Wednesday yields that Wednesday at 00:00.
            CurrentDate = cfg.CurrentDate ?? DateTime.Now.Date;
        }


        /// <summary>
        /// Builds the cheap commands and navigation reactions synchronously. The returned
        /// disposable ends the pop reactions and the support command when the page hides.
        /// </summary>
        public override IDisposable Show()
        {
            var onHide = new CompositeDisposable();
            SetupSettingsAndShowTimesheetToggle();
            SetupPopNavigationReactions(onHide);

            SupportCommand = _publish.OnExecute(_ => _nav.Push<SupportEmailPageModel>(modal: false))
                                         .DisposedBy(onHide);

            // Executing this command publishes a fresh UserLoggingOut event. It is not added to
            // onHide.
            LogoutCommand = _publish.OnExecute(new UserLoggingOut());

            return onHide;
        }
        /// <summary>
        /// Defers the heavier setup until the returned observable is subscribed. Day handling is
        /// wired before the week browser, and SetupWeekBrowser's initial lookups run last, after
        /// their result listeners exist.
        /// </summary>
        public override IObservable<IDisposable> ShowLongRunning()
        {
            return RrObservable.Create<CompositeDisposable>(() =>
            {
                var onHide = new CompositeDisposable();
                SetupDayToggle(onHide);
                SetupMatterToggle(onHide);
                SetupActivityButtons(onHide);
                SetupWeekBrowser(onHide);
                return onHide;
            });
        }

        /// <summary>
        /// Injects a day-change event for the present moment into Input. The day pipelines react to
        /// it and move the page back to today when it returns from the background.
        /// </summary>
        public override void BackgroundShow()
        {
            Input.OnNext(new TimesheetListPageModel.TimeslipDayChanged { Date = DateTime.Now });
        }

        /// <summary>
        /// Returns the stack to this page after a timeslip is created, and closes the matter list
        /// once it reports a selection addressed to this model.
        /// </summary>
        private void SetupPopNavigationReactions(CompositeDisposable onHide)
        {
            // Any event whose exact runtime type is in this array triggers the pop. Subclasses of
            // these events do not match, because Contains compares Type objects.
            Type[] eventsThatPopPages =
            {
                typeof(TimeslipPageModel.TimeslipCreated) // To the top we go when this happens
            };

            this.OnReaction()
                .Where(e => eventsThatPopPages.Contains(e.GetType())) // Is this an event we should be listening to?
                .Do(_ =>
                {
                    // PopTo uses the runtime type, so a derived page model pops back to itself,
                    // not to this base type.
                    _publish.Invoke(_nav.PopTo(GetType(), model: false));
                    // Drafts are requested again after a creation. The reply updates Drafts and
                    // the Draft badge through the DraftTimeslipQuery listener in SetupWeekBrowser.
                    _app.Timesheet.LookupTimeslipDrafts();
                })
                .Until(OnError).DisposedBy(onHide);

            // Select a matter
            this.OnReactionTo<MattersListPageModel.MatterSelected>()
                .Where(matterSelected => matterSelected.IsFor(me))
                .Do(_ => _publish.Invoke(_nav.Pop(modal: false)))
                .Until(OnError).DisposedBy(onHide);
        }

        /// <summary>
        /// Both lambdas read CurrentDuration, CurrentDate and IsFullMode when the command executes,
        /// not when it is created, so the opened page gets the values current at tap time.
        /// </summary>
        private void SetupSettingsAndShowTimesheetToggle()
        {
            SettingsCommand = _publish.OnExecute(_ =>
                _nav.Push<SettingsPageModel, SettingsPageModel.Cfg>
                (
                    new SettingsPageModel.Cfg { SettingsCfg = new object[] { new SelectTimePageModel.Cfg { BaseTime = CurrentDuration, SelectionMode = TimeMode.Duration } } }, modal: false
                )
            );

            // Swaps this page for the timesheet list, passing the current date and mode. The
            // command parameter is not read.
            ShowTimesheetCommand = _publish.OnExecute(atDate =>
            {
                return _nav.Swap<TimesheetListPage, TimesheetListSimplePageModel, TimesheetListPageModel.Cfg >
                (
                    new TimesheetListPageModel.Cfg { IsRVMobile = false, CurrentDate = CurrentDate, IsFullMode = IsFullMode}, 
                    true
                );
            });
        }

        /// <summary>
        /// Keeps CanCreateTimeslip in step with the provider, and maintains CurrentMatter from both
        /// user selections and the settings stream.
        /// </summary>
        private void SetupMatterToggle(CompositeDisposable onHide)
        {
            _timesheetActivities.CanSelectActivities(this)
                .Do(canSelect => CanCreateTimeslip = canSelect)
                .Until(OnError).DisposedBy(onHide);

            // Passes AskedBy = me so the list's MatterSelected event can be matched back to this
            // model. The current matter's file number is passed to preselect it, or null when
            // there is none.
            SelectMatterCommand = _publish.OnExecute(_ =>
            {
                if(IsFullMode)
                    return _nav.Push<MattersListTabbedPageModel, MattersListPageModel.Cfg>(new MattersListPageModel.Cfg { AskedBy = me, SelectedFileNumber = CurrentMatter == null ? null : CurrentMatter.FileNumber, TypeFilter = FilterOptionsType.All }, modal: false);
                else
                    return _nav.Push<MattersListPageModel, MattersListPageModel.Cfg>(new MattersListPageModel.Cfg { AskedBy = me, SelectedFileNumber = CurrentMatter == null ? null : CurrentMatter.FileNumber, TypeFilter = FilterOptionsType.All }, modal: false);
            });

            // A selection is written to the settings default matter first, then merged with every
            // default matter the settings stream emits. A matter changed elsewhere in settings
            // therefore also reaches CurrentMatter, and a null value is replaced by the
            // placeholder from NoMatterConfigured.
            this.OnReactionTo<MattersListPageModel.MatterSelected>()
                .Where(matterSelected => matterSelected.IsFor(me))
                .Select(selected => selected.Matter)
                .Do(matter => _app.Settings.DefaultMatter = matter)
                .Merge(_app.Settings.Stream.Select(cfg => cfg.DefaultMatter))
                .Select(matter => matter ?? NoMatterConfigured())
                .UpdateUIWith(matter => CurrentMatter = matter)
                .Until(OnError).DisposedBy(onHide);
        }

        /// <summary>
        /// Sets up the ways the current day changes: day-change events, the date picker, next and
        /// previous week, and tapping a weekday in the strip.
        /// </summary>
        private void SetupDayToggle(CompositeDisposable onHide)
        {
            // This pipeline truncates each event's date to midnight and starts with the current
            // value, so CurrentDay is filled as soon as the pipeline runs.
            this.OnReactionTo<TimesheetListPageModel.TimeslipDayChanged>()
                .Select(selected => selected.Date.Date)
                .StartWith(CurrentDate)
                .UpdateUIWith(date =>
                {
                    CurrentDate = date;
                    CurrentDay = date.DayOfWeek.ToString();
                })
                .Until(OnError).DisposedBy(onHide);

            // This second pipeline also sees every TimeslipDayChanged, along with picker
            // selections, and assigns the date as received without truncating it. Its UIScheduler
            // argument decides where the event is observed.
            this.OnReactionTo<TimesheetListPageModel.TimeslipDayChanged>(RxRvApp.UIScheduler)
                .Select(p => p.Date)
                .Merge(
                        this.OnReactionTo<DatePickerPageModel.PickerDateSelected>()
                            .Select(p => p.Selected)
                      )
                .Do(selected => OnVerbose("Current date: {0}", selected))
                .Do(selected =>
                {
                    CurrentDate = selected;
                    CurrentDay = selected.DayOfWeek.ToString();
                })
                .Until(OnError).DisposedBy(onHide);

            // The picker opens on CurrentDate as it is at tap time, in the same mode as this page.
            OpenDatePickerCommand = _publish.OnExecute(_ => _nav.Push<DatePickerPageModel, DatePickerPageModel.Cfg>(new DatePickerPageModel.Cfg
            {
                From = CurrentDate,
                IsFullMode = IsFullMode
            }, false));

            // Closes the picker once it reports a date. The date itself is handled by the merged
            // pipeline above.
            this.OnReactionTo<DatePickerPageModel.PickerDateSelected>()
               .Do(date => _publish.Invoke(_nav.Pop(modal: false)))
               .Until(OnError).DisposedBy(onHide);

            // Publishes a day-change event rather than setting CurrentDate directly, so the day
            // pipelines apply it. For example, Wednesday the 10th becomes Wednesday the 17th,
            // which falls outside the loaded week and triggers a reload.
            NextWeekCommand = _publish.OnExecute(_ => new TimesheetListPageModel.TimeslipDayChanged { Date = (CurrentDate + TimeSpan.FromDays(7)) });

            PreviousWeekCommand = _publish.OnExecute(_ => new TimesheetListPageModel.TimeslipDayChanged { Date = (CurrentDate - TimeSpan.FromDays(7)) });

            // The parameter is a date from the strip, and only its weekday is used.
            // GetDayInWeekFor maps that weekday name onto CurrentDate's week. A null parameter
            // returns a null event instead of a day change.
            ChangeToDayCommand = _publish.OnExecute(toDayDate =>
            {
                return toDayDate == null
                    ? (TimesheetListPageModel.TimeslipDayChanged)null 
                    : new TimesheetListPageModel.TimeslipDayChanged { Date = CurrentDate.GetDayInWeekFor(((DateTime)toDayDate).DayOfWeek.ToString()) };
            });
        }

        /// <summary>
        /// Builds the grid buttons, the optional phone and timer buttons, the menu buttons with
        /// their badge counts, and the command that starts work for a tapped activity.
        /// </summary>
        private void SetupActivityButtons(CompositeDisposable onHide)
        {
            // The configured default duration is in minutes. For example, 6 becomes 00:06:00, and
            // activities without their own DefaultDuration use this value.
            _app.Settings.Stream
                .Do(cfg => CurrentDuration = TimeSpan.FromMinutes(cfg.DefaultDurationMinutes))
                .Until(OnError).DisposedBy(onHide);



            // Always emits 3, the grid's total row count, and re-emits only when the
            // ShowMatterSelection setting changes, which re-runs the grid filter.
            var defaultButtons = _app.Settings.Stream
                                      .DistinctUntilChanged(s => s.ShowMatterSelection)
                                      .Select(s => 3);


            // Emits 1 when at least one default activity exists and 0 otherwise. That value is the
            // number of grid rows reserved for default buttons.
            var activityButtons = this.OnReaction(p => p.DefaultActivities, true)
                                      .Select(a => (DefaultActivities?.Any() ?? false) ? 1 : 0);


            // The distinct key joins the show flag with the phone activity text, so a change to
            // either rebuilds the button. On Windows, or when the flag is off, the stream emits
            // null instead of a button.
            var phoneCall = _app.Settings.Stream
                                  .DistinctUntilChanged(s => s.ShowPhoneCallButton.ToString() + (s.PhoneCallDefaultActivity == null ? "" : s.PhoneCallDefaultActivity.StringValue))
                                  .Select(s =>
                                  {
                                      if(Xamarin.Forms.Device.OS == TargetPlatform.Windows)
                                          return null;

                                      if(!s.ShowPhoneCallButton)
                                          return null;

                                      var phoneCallButton = new ActivityInfo
                                      {
                                          Title = "Make Call",
                                          CanEditActivity = true,
                                          Color = "#b9def0",
                                          Type = ActivityType.Phone,
                                          Activity = s.PhoneCallDefaultActivity == null ? null : s.PhoneCallDefaultActivity.StringValue,
                                          DefaultButton = true
                                      };
                                      // Returns the button with its icon set from the platform
                                      // image file.
                                      return phoneCallButton.SetIconFromPlatformFile("tel_fixed_call.png");
                                  });

            // Emits null when the timer button is switched off, so the merge below leaves it out.
            var timer = _app.Settings.Stream
                                  .DistinctUntilChanged(s =>s.ShowTimerButton)
                                  .Select(s =>
                                           {
                                               if(!s.ShowTimerButton)
                                                   return null;

                                               var timerButton = new ActivityInfo
                                                                {
                                                                    Title = "Timers",
                                                                    CanEditActivity = true,
                                                                    Color = "#b9def0",
                                                                    Type = ActivityType.Timer,
                                                                    Activity = "#default#",
                                                                    DefaultButton = true
                                                                };
                                               return timerButton.SetIconFromPlatformFile("stop_watch.png");
                                           });

            // Emits the configured activity buttons whenever that setting changes. A null value
            // lets the provider's own activities through in the combine below.
            var defaultActivities = _app.Settings.Stream
                                              .DistinctUntilChanged(s => s.ActivityButtons)
                                              .Select(s => s.ActivityButtons);


            // Any write to the local Setting table replaces Activities directly with the settings'
            // buttons, without the type filter or clipping the grid pipeline applies.
            LocalDb.Stream
                   .Where(s => s == typeof(Setting))
                   .UpdateUIWith(s => Activities = _app.Settings.ActivityButtons)
                   .Until(OnError).DisposedBy(onHide);

            // Pairs the latest phone and timer buttons, either of which may be null. Nothing flows
            // from this pair until both streams have emitted once.
            var defaultAndConfiguredButtons = phoneCall.CombineLatest(timer, (phoneCall_, timer_) => new ActivityInfo[] { phoneCall_, timer_ });


            // Menu buttons are built only in full mode. If both optional buttons are null, the
            // provider's defaults are used as they are; otherwise MergeArraysInOrder appends the
            // non-null extras and caps the result at nine. For example, eight defaults plus phone
            // and timer give ten, and the timer is dropped.
            if(IsFullMode)
            {
                _timesheetActivities.GetDefaultActivities(this)
                                        .CombineLatest(defaultAndConfiguredButtons, (alwaysActivities, optionalActivities) => RemoveNullElements(optionalActivities).Length == 0 ? alwaysActivities : MergeArraysInOrder(alwaysActivities, optionalActivities))
                                        .UpdateUIWith(filteredActivities =>
                                        {
                                            // The menu is rebuilt only when the JSON hash of the
                                            // incoming activities differs from the stored one, so
                                            // an emission that leaves them unchanged skips the
                                            // work.
                                            if(filteredActivities.ToJson().GetHashCode() != MenuHash)
                                            {
                                                // Only entries flagged DefaultButton become menu
                                                // buttons.
                                                DefaultActivities = filteredActivities.Where(s => s.DefaultButton).ToArray();
                                                MenuButtons = DefaultActivities.Select(s =>
                                                {
                                                    var button = new MenuButton(s);

                                                    // A Timer activity becomes a timer-list button, and
                                                    // its badge counts every InProgressTimer row in the
                                                    // local database.
                                                    if(s.Type == ActivityType.Timer)
                                                        button.Type = MenuButtonType.Timer_List;

                                                    if(button.Type == MenuButtonType.Timer_List)
                                                        button.Notifications = LocalDb.SelectAll<InProgressTimer>().Count();

                                                    // Draft buttons show the draft count, or 0 before
                                                    // any draft reply has arrived.
                                                    if(button.ActivityInfo.Type == ActivityType.Draft)
                                                        button.Notifications = Drafts?.Count() ?? 0;

                                                    return button;
                                                }).ToArray();

                                                // Stored after MenuButtons is rebuilt, so the next
                                                // emission with equal JSON is skipped.
                                                MenuHash = filteredActivities.ToJson().GetHashCode();
                                            }


                                        }).Until(OnError).DisposedBy(onHide);
            }


            // Refreshes the timer badge whenever the InProgressTimer table changes. The select
            // mutates the existing buttons, but ToArray creates a new array, so the MenuButtons
            // setter still raises a change.
            LocalDb.Stream
                .Where(s => s == typeof(InProgressTimer))
                .UpdateUIWith(s =>
                {
                    var timerButton = MenuButtons?.FirstOrDefault(t => t.Type == MenuButtonType.Timer_List);

                    if(timerButton == null)
                        return;
                    
                    MenuButtons = MenuButtons.Select(m =>
                    {
                        if(m.Type == MenuButtonType.Timer_List)
                            m.Notifications = LocalDb.SelectAll<InProgressTimer>().Count();
                        return m;
                    }).ToArray();

                }).Until(OnError).DisposedBy(onHide);

            // Keeps only Activity and DateRange buttons and caps them at the free rows times
            // ColCount. For example, 3 rows with 1 reserved row and 3 columns allow 6 buttons;
            // with no default activities, 9 are allowed.
            Func<ActivityInfo[], int, int, ActivityInfo[]> DisplayActivitiesInGridButtons = (activities, rows, defaultRowCount) =>
                ClipArrayToSize(activities.Where(a => a.Type == ActivityType.Activity || a.Type == ActivityType.DateRange)
                                       .ToArray(),
                                       (rows - defaultRowCount) * ColCount);

            // Configured settings buttons override the provider list when they are present. The
            // result is then re-filtered whenever the row inputs change, and the timer badge is
            // refreshed after each update.
            _timesheetActivities.GetActivities(this)
                                    .CombineLatest(defaultActivities, (original, newValue) => newValue ?? original)
                                    .CombineLatest(defaultButtons, activityButtons, DisplayActivitiesInGridButtons)
                                    .UpdateUIWith(filteredActivities =>
                                    {
                                        Activities = filteredActivities.Where(s => s.DefaultButton == false).ToArray();
                                        var timerButton = MenuButtons?.FirstOrDefault(t => t.Type == MenuButtonType.Timer_List);

                                        if(timerButton == null)
                                            return;
                                        
                                        MenuButtons = MenuButtons.Select(m =>
                                        {
                                            if(m.Type == MenuButtonType.Timer_List)
                                                m.Notifications = LocalDb.SelectAll<InProgressTimer>().Count();
                                            return m;
                                        }).ToArray();

                                    }).Until(OnError).DisposedBy(onHide);

            // The parameter must be an ActivityInfo, because activity is used without a null
            // check. The returned navigation action or UserError is what the command yields.
            ActivitySelectedCommand = _publish.OnExecute<IAction>((object button) =>
            {
                var activity = button as ActivityInfo;
                // Matches the strip entry by weekday, which works because the strip always holds
                // the week containing CurrentDate.
                var hoursForCurrentDay = HoursForDaysInWeek.Where(d => d.DayDate.DayOfWeek == CurrentDate.DayOfWeek);
                // TotalHours is in "h:mm" form, and a missing value parses as zero. The comparison
                // uses the Hours component. For example, "9:15" against 8 standard hours sets the
                // warning flag, while "7:59" does not.
                var hasExceededHours = _app.Settings.ShowWarningOnExceedingHours && hoursForCurrentDay.Any(d => TimeSpan.Parse(d.TotalHours ?? "0").Hours >= _app.Settings.StandardHoursPerDay);
                // The "#default#" marker, used by the timer button, means no custom activity.
                var customActivity = activity.Activity == "#default#" ? null : activity.Activity;
                var isCustom = customActivity == "#default#" ? null : customActivity;

                // Records "True" or "False" in analytics depending on whether a custom activity
                // text is present.
                var isCustomAsString = (isCustom != null).ToString();

                // Notes fall back to the activity text when the button defines none.
                var aTimeslip = new TimeslipSummary
                {
                    ItemDate = CurrentDate,
                    TimeWorked = activity.DefaultDuration ?? CurrentDuration,
                    Note = activity.Notes ?? customActivity
                }.AssociateActivity(new TimesheetActivity { StringValue = customActivity });

                // The button's own default matter wins over the settings default matter, and the
                // timeslip has no matter if neither exists.
                if(activity.DefaultMatter != null)
                    aTimeslip = aTimeslip.AssociateMatter(activity.DefaultMatter);
                else if(_app.Settings.DefaultMatter != null)
                    aTimeslip = aTimeslip.AssociateMatter(_app.Settings.DefaultMatter);

                // In the LOD app type this check looks only at the settings default matter, and it
                // returns a UserError instead of navigating.
                if(AppConst.AppVersion == AppType.LOD)
                {
                    if(_app.Settings.DefaultMatter == null)
                        return new UserError("Please select a matter before beginning a timeslip.", null);
                }

                // Each branch records an analytics event tagged with the tenant id, then pushes
                // its page.
                switch(activity.Type)
                {
                    case ActivityType.Timer:
                        Analytics.TrackEvent("Show Timers List", new System.Collections.Generic.Dictionary<string, string> { { "Tenant", _app.User.TenantId } });
                        return _nav.Push<InProgressTimersPageModel>(modal: false);
                    case ActivityType.Phone:
                        Analytics.TrackEvent("View Phone Dialler", new System.Collections.Generic.Dictionary<string, string> { { "Tenant", _app.User.TenantId } });
                        return _nav.Push<PhoneCallTimerTabbedPageModel>(modal: false);
                    case ActivityType.DateRange:
                        Analytics.TrackEvent("Start Date Range", new System.Collections.Generic.Dictionary<string, string> { { "Tenant", _app.User.TenantId } });
                        return _nav.Push<DateRangePageModel, DateRangePageModel.Cfg>(
                           new DateRangePageModel.Cfg
                           {
                               StartDate = CurrentDate,
                               ShouldToastValidationWarning = hasExceededHours,
                               Activities = activity.Activities,
                               Activity = customActivity,
                               Duration = activity.DefaultDuration,
                               Matter = activity.DefaultMatter,
                               Notes = activity.Notes,
                               RequireMatter = !activity.NoMatter,
                           },
                           modal: false);

                    // Activity and any unlisted type share this path. A default button opens the
                    // drafts list while drafts exist; otherwise a create-mode timeslip page opens,
                    // where the matter is editable only when settings hold no default matter.
                    case ActivityType.Activity:
                    default:
                        if(activity.DefaultButton)
                        {
                            if(Drafts?.Any() == true)
                            {
                                return _nav.Push<DraftsListPageModel, DraftsListPageModel.Cfg>(new DraftsListPageModel.Cfg { Drafts = Drafts }, modal: false);
                            }
                        }

                        Analytics.TrackEvent("Start Timeslip", new System.Collections.Generic.Dictionary<string, string> {
                            { "Type", "Default" },
                            { "Custom", isCustomAsString },
                            {"Tenant", _app.User.TenantId }
                            });
                        return _nav.Push<TimeslipPage, TimeslipSimplePageModel, TimeslipSimplePageModel.SimpleCfg>(
                            new TimeslipSimplePageModel.SimpleCfg
                            {
                                StartDate = CurrentDate,
                                ShouldToastValidationWarning = hasExceededHours,
                                CanEditActivity = activity.CanEditActivity,
                                Activities = activity.Activities,
                                Activity = customActivity,
                                CanEditMatter = _app.Settings.DefaultMatter == null,
                                IsCreateMode = true,
                                RequireMatter = !activity.NoMatter,
                                Duration = activity.DefaultDuration,
                                Timeslip = aTimeslip,
                                CanChangeNotes = activity.CanChangeNotes,
                                CanChangeTime = activity.CanChangeTime,
                                CustomLabel = activity.TimeLabel
                            },
                            modal: false);
                }
            });
        }

        private void SetupWeekBrowser(CompositeDisposable onHide)
        {
            // Seven placeholder days from the current date's Monday (the week shown before, when
            // the page shows again) fill the strip before any summary arrives. The week pipeline
            // below overwrites their dates but keeps this array and its order.
            HoursForDaysInWeek = Enumerable.Range(0, 7).Select(offset => new TimeslipForDayInfo { DayDate = CurrentDate.GetDayInWeekFor("Mon").AddDays(offset) }).ToArray();




            // Reacts to CurrentDate changes off the UI thread, but passes only dates outside the
            // loaded week. For example, with Monday the 3rd loaded, Thursday the 6th is 3 days
            // later and skipped, while Monday the 10th is 7 days later and triggers a reload.
            this.OnReaction(true, RxRvApp.BackgroundScheduler, d => d.CurrentDate)
                        .Select(properties => properties.ValueOf<BrowseWeekPageModel, DateTime>(p => p.CurrentDate))
                        .Where(day => !CurrentStartOfWeek.HasValue || (day - CurrentStartOfWeek.Value < TimeSpan.Zero || day - CurrentStartOfWeek.Value >= TimeSpan.FromDays(7)))
                        .UpdateUIWith(day =>
                        {
                            // The new Monday is set before the loop, so each day's offset below is
                            // measured from it.
                            CurrentStartOfWeek = day.GetDayInWeekFor("mon");
                            var i = 0;
                            // The counter i is read for HasError before DayDate increments it, so
                            // both use the same offset. The old DayDate's weekday matches the new
                            // one because the array stays in Monday-to-Sunday order.
                            HoursForDaysInWeek.ForEach(d =>
                            {
                                // Hours are cleared until the new summary arrives. HasError
                                // becomes true only for past days listed in PastErrorDays and null
                                // otherwise, which TextColor treats as false.
                                d.TotalHours = null;
                                d.HasError = (CurrentStartOfWeek + TimeSpan.FromDays(i)) < DateTime.Now.Date && PastErrorDays.Contains(d.DayDate.DayOfWeek) ? true : (bool?)null;
                                d.DayDate = CurrentStartOfWeek.Value.AddDays(i++);
                            });
                        })
                        .ObserveOn(RxRvApp.BackgroundScheduler)
                        .Do(LoadTimesheetSummary)
                        .Until(OnError).DisposedBy(onHide);

            // Applies each summary only to the strip entry whose DayDate exactly equals the
            // summary date, so summaries for dates outside the shown week are ignored.
            _app.Timesheet.TimesheetSubscription
                .Where(s => s is TimesheetSummaryQuery)
                .UpdateUIWith(s =>
                {
                    (s as TimesheetSummaryQuery).TimesheetSummary.Summaries.ForEach(d =>
                    {
                        var day = HoursForDaysInWeek.FirstOrDefault(day2 => day2.DayDate == d.Date);
                        if (day == null)
                            return;

                        day.DayDate = d.Date;
                        // A day is an error if the server flags it, or if it is a past day listed
                        // in PastErrorDays with zero time recorded.
                        day.HasError = d.HasError ? true : (d.Date.Date < DateTime.Now.Date && PastErrorDays.Contains(d.Date.DayOfWeek) && d.TotalForDay == TimeSpan.Zero) ? true : false;
                        // Formats the total as hours and minutes. For example, 7 hours 30 minutes
                        // shows as "7:30".
                        day.TotalHours = d.TotalForDay.ToString(@"h\:mm");
                        // Flags a day with less time than expected. For example, 6.5 hours against
                        // an expected 7.5 sets the warning.
                        day.HasWarning = (decimal)d.TotalForDay.TotalHours < _app.Settings.ExpectedHoursPerDay;
                    });
                    IsLookingUpSummary = false;
                }).Until(OnError).DisposedBy(onHide);


            // Any timeslip command result reloads the week of CurrentDate. This subscription has
            // no UpdateUIWith or Until(OnError), unlike the others.
            _app.Timesheet.TimesheetSubscription
                    .Where(s => s is TimeslipCommandResult)
                    .Subscribe(r => LoadTimesheetSummary(CurrentDate))
                    .DisposedBy(onHide);

            // Stores the drafts and updates the badge of any Draft menu button. Buttons without an
            // ActivityInfo are left as they are.
            _app.Timesheet.TimesheetSubscription
                .Where(s => s is DraftTimeslipQuery)
                .UpdateUIWith(r =>
                {
                    var result = r as DraftTimeslipQuery;
                    Drafts = result.DraftTimeslips.TimeslipSummaries;

                    if(MenuButtons != null)
                        MenuButtons = MenuButtons.Select(m =>
                                                {
                                                    if(m.ActivityInfo == null)
                                                        return m;
                                                        
                                                    if(m.ActivityInfo.Type == ActivityType.Draft)
                                                        m.Notifications = Drafts.Count();
                                                        
                                                    return m;
                                                }).ToArray();
                }).Until(OnError).DisposedBy(onHide);

            // The week and the drafts are asked for once their replies are listened for.
            LoadTimesheetSummary(CurrentDate);
            // Requests the drafts, whose reply the listener above handles.
            _app.Timesheet.LookupTimeslipDrafts();
        }

        /// <summary>
        /// Marks the lookup as busy until the summary listener clears the flag, then requests the
        /// Monday-to-Sunday range around the given day. For example, Wednesday the 12th requests
        /// Monday the 10th through Sunday the 16th.
        /// </summary>
        private void LoadTimesheetSummary(DateTime day)
        {
            IsLookingUpSummary = true;
            _app.Timesheet.LookupTimesheetSummaries(day.Date.GetDayInWeekFor("mon"), endDate: day.GetDayInWeekFor("sun"), id: null);
        }

        #endregion

        /// <summary>
        /// A placeholder matter with Id -1, shown when no default matter is configured.
        /// </summary>
        private MatterSummary NoMatterConfigured() => new MatterSummary { Id = -1, FileNumber = "<< No Matter Selected >>", MatterType = "type", MatterCategory = "category", Client = "<< No Matter Selected >>" };

        /// <summary>
        /// Drops nulls from the first two arrays, keeps their order, appends last unchanged when it
        /// is given, and caps the result at nine elements.
        /// </summary>
        private T[] MergeArraysInOrder<T>(T[] first, T[] next, T[] last = null)
        {
            first = RemoveNullElements(first);
            next = RemoveNullElements(next);
            T[] newArray = new T[first.Length + next.Length];
            int x = 0;
            foreach(var element in first)
            {
                newArray[x] = element;
                x++;
            }
            foreach(var element in next)
            {
                newArray[x] = element;
                x++;
            }

            newArray = last != null ? newArray.Concat(last).ToArray() : newArray;

            return ClipArrayToSize(newArray, size: 9);
        }

        /// <summary>
        /// A first pass counts the non-null elements, and a second pass copies them in order. An
        /// empty or all-null input gives an empty array, and a null array throws when foreach runs
        /// on it.
        /// </summary>
        private T[] RemoveNullElements<T>(T[] array)
        {
            var length = 0;
            foreach(var element in array)
                if(element != null) length++;

            var vals = new T[length];

            var i = 0;
            foreach(var element in array)
                if(element != null && vals.Length > i)
                {
                    vals[i] = element;
                    i++;
                }

            return vals;
        }

        /// <summary>
        /// Returns the same instance when it is shorter than size. Otherwise it copies the first
        /// size elements, so an array of exactly size elements also yields a new copy.
        /// </summary>
        private T[] ClipArrayToSize<T>(T[] arrayToClip, int size)
        {
            if(arrayToClip.Length < size)
                return arrayToClip;

            T[] newArray = new T[size];
            for(int i = 0; i < newArray.Length; i++)
            {
                newArray[i] = arrayToClip[i];
            }
            return newArray;
        }


        /// <summary>
        /// Each setter also raises TextColor, because that computed colour depends on all four
        /// fields.
        /// </summary>
        public class TimeslipForDayInfo : INotifyPropertyChanged
        {
            private string _totalHours;
            private bool? _hasError;
            private bool _hasWarning;
            private DateTime _dayDate;

            public string TotalHours
            {
                get => _totalHours;
                set
                {
                    if(string.Equals(_totalHours, value, StringComparison.Ordinal)) return;
                    _totalHours = value;
                    OnPropertyChanged(nameof(TextColor));
                    OnPropertyChanged();
                }
            }
            public bool? HasError
            {
                get => _hasError;
                set
                {
                    if(_hasError.Equals(value)) return;
                    _hasError = value;
                    OnPropertyChanged(nameof(TextColor));
                    OnPropertyChanged();
                }
            }
            public bool HasWarning
            {
                get => _hasWarning;
                set
                {
                    if(_hasWarning == value) return;
                    _hasWarning = value;
                    OnPropertyChanged(nameof(TextColor));
                    OnPropertyChanged();
                }
            }
            public DateTime DayDate
            {
                get => _dayDate;
                set
                {
                    if(_dayDate.Equals(value)) return;
                    _dayDate = value;
                    OnPropertyChanged(nameof(TextColor));
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// The checks run in order. An error uses the theme error colour. A warning on a
            /// weekday uses orange. A weekend or future day with no hours is transparent. Anything
            /// else uses the theme foreground. For example, an empty Saturday with a warning is
            /// transparent, and today is never "future" because its midnight is not after now.
            /// </summary>
            public Color TextColor => (HasError ?? false)
                                        ? WeekSummary.Theme.ErrorDay.Color
                                        : HasWarning && (DayDate.DayOfWeek != DayOfWeek.Saturday && DayDate.DayOfWeek != DayOfWeek.Sunday) 
                                            ? AppConst.ButtonOrange 
                                            : (DayDate.DayOfWeek == DayOfWeek.Saturday || DayDate.DayOfWeek == DayOfWeek.Sunday || DayDate > DateTime.Now) && TotalHours.IsNullOrWhitespace()
                                                    ? Color.Transparent
                                                    : WeekSummary.Theme.Foreground.Color;

            /// <summary>
            /// A new entry starts with no error and no warning. The week pipeline later sets
            /// HasError to null for days that are not errors, which renders the same way.
            /// </summary>
            public TimeslipForDayInfo()
            {
                HasError = false;
                HasWarning = false;
            }

            public event PropertyChangedEventHandler PropertyChanged;
            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                if(PropertyChanged != null) PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The defaults are no error weekdays and three grid columns. A null CurrentDate makes
        /// Configure use today's date.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public DayOfWeek[] PastDaysAsError { get; set; }
            public DateTime? CurrentDate { get; set; }
            public int ColCount { get; set; }

            public Cfg()
            {
                PastDaysAsError = new DayOfWeek[0];
                ColCount = 3;
            }
        }
    }
}
