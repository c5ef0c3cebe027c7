/*
 * An abstract view model holding the bindable state of a timeslip editor: matter, party, activity,
 * charge rate, dates, durations, notes and many UI flags. Subclasses call the four Setup methods
 * with a CompositeDisposable that is disposed when the page hides, and with an observable that
 * reports whether the slip is still unsubmitted. Each Setup method builds commands that push a
 * selection page through the navigation service. It then listens for that page's selection event,
 * pops the page and writes the choice back into these properties, setting the change flags. The
 * source-system setting read in the constructor decides the charge-code label and whether
 * LawMaster3 activity gating applies.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Matters.MatterList;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Query.Result;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using System.Windows.Input;
using BelvoVio.Features.Composition;
using BelvoVioApi.External;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    /// <summary>
    /// Holds no save or load logic itself; derived pages supply it, assign _current and override
    /// SetTimeslipDuration, which the time handlers call.
    /// </summary>
    public abstract class GeneralTimeslipPage : RxnViewModel
    {
        // Events
        public class TimeslipClosed : IAction, IEvent, IUserAction { }

        // Variables

        ICommand _chargeRateCommand;
        /// <summary>
        /// Assigned in SetupActivitySelection; it runs only while the slip is unsubmitted and
        /// CanEditActiviy is true.
        /// </summary>
        public ICommand ChargeRateCommand { get { return _chargeRateCommand; } protected set { this.SetValue (ref _chargeRateCommand, value); } }

        bool _canChangeNotes;
        public bool CanChangeNotes { get { return _canChangeNotes; } set { this.SetValue (ref _canChangeNotes, value); } }

        bool _canChangeTime;
        public bool CanChangeTime { get { return _canChangeTime; } set { this.SetValue (ref _canChangeTime, value); } }

        DateTime _itemDate;
        public DateTime ItemDate { get { return _itemDate; } protected set { this.SetValue (ref _itemDate, value); } }

        int? _units;
        public int? Units { get { return _units; } protected set { this.SetValue (ref _units, value); } }

        TimeSpan _timeWorked;
        public TimeSpan TimeWorked { get { return _timeWorked; } protected set { this.SetValue (ref _timeWorked, value); } }

        TimeSpan? _startTime;
        public TimeSpan? StartTime { get { return _startTime; } protected set { this.SetValue (ref _startTime, value); } }

        TimeSpan? _endTime;
        public TimeSpan? EndTime { get { return _endTime; } protected set { this.SetValue (ref _endTime, value); } }

        DateTime _startDate;
        public DateTime StartDate { get { return _startDate; } set { this.SetValue (ref _startDate, value); } }

        DateTime _endDate;
        public DateTime EndDate { get { return _endDate; } set { this.SetValue (ref _endDate, value); } }

        DateTime _boundDate;
        protected DateTime BoundDate { get { return _boundDate; } set { this.SetValue (ref _boundDate, value); } }

        bool _showChargeCodes;
        public bool ShowChargeCodes { get { return _showChargeCodes; } set { this.SetValue (ref _showChargeCodes, value); } }

        string _chargeCodeTitle;
        public string ChargeCodeTitle { get { return _chargeCodeTitle; } set { this.SetValue (ref _chargeCodeTitle, value); } }

        bool _isPE;
        public bool IsPE { get { return _isPE; } set { this.SetValue (ref _isPE, value); } }

        bool _isSubmitted;
        public bool IsSubmitted { get { return _isSubmitted; } protected set { this.SetValue (ref _isSubmitted, value); } }

        ChargeRate _selectedChargeRate;
        public ChargeRate SelectedChargeRate { get { return _selectedChargeRate; } protected set { this.SetValue (ref _selectedChargeRate, value); } }

        TimesheetActivity _selectedActivity;
        public TimesheetActivity SelectedActivity { get { return _selectedActivity; } protected set { this.SetValue (ref _selectedActivity, value); } }

        MatterSummary _selectedMatter;
        public MatterSummary SelectedMatter { get { return _selectedMatter; } protected set { this.SetValue (ref _selectedMatter, value); } }

        PartySummary _selectedParty;
        public PartySummary SelectedParty { get { return _selectedParty; } protected set { this.SetValue (ref _selectedParty, value); } }

        /// <summary>
        /// Not a notifying property. The matter handler calls AssociateMatter on it, so a subclass
        /// must assign it before any MatterSelected event arrives, or that handler throws a
        /// NullReferenceException.
        /// </summary>
        protected TimeslipSummary _current;

        string _notes;
        public string Notes { get { return _notes; } protected set { this.SetValue (ref _notes, value); } }

        string _amount;
        public string Amount { get { return _amount; } protected set { this.SetValue (ref _amount, value); } }

        string _saveText;
        public string SaveText { get { return _saveText; } protected set { this.SetValue (ref _saveText, value); } }

        string _unitDisplay;
        public string UnitDisplay { get { return _unitDisplay; } protected set { this.SetValue (ref _unitDisplay, value); } }

        bool _showSubmittedStatus;
        public bool ShowSubmittedStatus { get { return _showSubmittedStatus; } protected set { this.SetValue (ref _showSubmittedStatus, value); } }

        bool _canSubmit;
        public bool CanSubmit { get { return _canSubmit; } protected set { this.SetValue (ref _canSubmit, value); } }

        bool _canPressSubmit;
        public bool CanPressSubmit { get { return _canPressSubmit; } protected set { this.SetValue (ref _canPressSubmit, value); } }

        bool _canDelete;
        public bool CanDelete { get { return _canDelete; } protected set { this.SetValue (ref _canDelete, value); } }

        bool _showSubmittedResult;
        public bool ShowSubmittedResult { get { return _showSubmittedResult; } protected set { this.SetValue (ref _showSubmittedResult, value); } }

        string _submittedStatusLabel;
        public string SubmittedStatusLabel { get { return _submittedStatusLabel; } protected set { this.SetValue (ref _submittedStatusLabel, value); } }

        bool _showMatterDetails;
        public bool ShowMatterDetails { get { return _showMatterDetails; } protected set { this.SetValue (ref _showMatterDetails, value); } }

        string _timeOrUnitsDisplay;
        public string TimeOrUnitsDisplay { get { return _timeOrUnitsDisplay; } protected set { this.SetValue (ref _timeOrUnitsDisplay, value); } }

        bool _showFees;
        public bool ShowFees { get { return _showFees; } protected set { this.SetValue (ref _showFees, value); } }

        bool _requireNotes;
        public bool RequireNotes { get { return _requireNotes; } protected set { this.SetValue (ref _requireNotes, value); } }

        bool _requireMatter;
        public bool RequireMatter { get { return _requireMatter; } set { this.SetValue (ref _requireMatter, value); } }

        /// <summary>
        /// Read when the activity command is built without a preset list: matter activities are
        /// requested unless this is true.
        /// </summary>
        bool _neverRequireMatter;
        public bool NeverRequireMatter { get { return _neverRequireMatter; } set { this.SetValue (ref _neverRequireMatter, value); } }

        string _contactInfo;
        public string ContactInfo { get { return _contactInfo; } protected set { this.SetValue (ref _contactInfo, value); } }

        /// <summary>
        /// The backing field for UseStartEndTime below, which enables StartEndCommand together with
        /// the unsubmitted stream.
        /// </summary>
        bool _useStartEndTime;

        bool _showStartEndTime;
        public bool ShowStartEndTime { get { return _showStartEndTime; } set { this.SetValue (ref _showStartEndTime, value); } }

        public bool UseStartEndTime { get { return _useStartEndTime; } protected set { this.SetValue (ref _useStartEndTime, value); } }

        string _toastText;
        public string ToastText { get { return _toastText; } set { this.SetValue (ref _toastText, value); } }

        bool _shouldToast;
        public bool ShouldToast { get { return _shouldToast; } set { this.SetValue (ref _shouldToast, value); } }

        bool _hasError;
        public bool HasError { get { return _hasError; } protected set { this.SetValue (ref _hasError, value); } }

        string _error;
        public string Error { get { return _error; } protected set { this.SetValue (ref _error, value); } }

        /// <summary>
        /// Gates both ActivityCommand and ChargeRateCommand; the spelling is used as it stands by
        /// the command setup below.
        /// </summary>
        bool _canEditActiviy;
        public bool CanEditActiviy { get { return _canEditActiviy; } protected set { this.SetValue (ref _canEditActiviy, value); } }

        /// <summary>
        /// Combined with the unsubmitted stream to enable MatterCommand.
        /// </summary>
        bool _canEditMatter;
        public bool CanEditMatter { get { return _canEditMatter; } protected set { this.SetValue (ref _canEditMatter, value); } }

        bool _exceedsCurrentDay;
        public bool ExceedsCurrentDay { get { return _exceedsCurrentDay; } protected set { this.SetValue (ref _exceedsCurrentDay, value); } }

        bool _isSavingTimesheet;
        public bool IsSavingTimesheet { get { return _isSavingTimesheet; } protected set { this.SetValue (ref _isSavingTimesheet, value); } }

        bool _showSubmissionOptions;
        public bool ShowSubmissionOptions { get { return _showSubmissionOptions; } protected set { this.SetValue (ref _showSubmissionOptions, value); } }

        string _timeElapsed;
        public string TimeElapsed { get { return _timeElapsed; } set { this.SetValue (ref _timeElapsed, value); } }

        bool _startIsCurrent;
        public bool StartIsCurrent { get { return _startIsCurrent; } set { this.SetValue (ref _startIsCurrent, value); } }

        ICommand _matterCommand;
        public ICommand MatterCommand { get { return _matterCommand; } protected set { this.SetValue (ref _matterCommand, value); } }

        ICommand _notesCommand;
        public ICommand NotesCommand { get { return _notesCommand; } protected set { this.SetValue (ref _notesCommand, value); } }

        ICommand _selectTimeCommand;
        public ICommand SelectTimeCommand { get { return _selectTimeCommand; } protected set { this.SetValue (ref _selectTimeCommand, value); } }

        ICommand _startEndCommand;
        public ICommand StartEndCommand { get { return _startEndCommand; } protected set { this.SetValue (ref _startEndCommand, value); } }

        ICommand _activityCommand;
        public ICommand ActivityCommand { get { return _activityCommand; } protected set { this.SetValue (ref _activityCommand, value); } }

        ICommand _doneCommand;
        public ICommand DoneCommand { get { return _doneCommand; } protected set { this.SetValue (ref _doneCommand, value); } }

        ICommand _submitCommand;
        public ICommand SubmitCommand { get { return _submitCommand; } protected set { this.SetValue (ref _submitCommand, value); } }

        ICommand _cancelCommand;
        public ICommand CancelCommand { get { return _cancelCommand; } protected set { this.SetValue (ref _cancelCommand, value); } }

        ICommand _deleteCommand;
        public ICommand DeleteCommand { get { return _deleteCommand; } protected set { this.SetValue (ref _deleteCommand, value); } }

        ICommand _composeEmailForError;
        public ICommand ComposeEmailForError { get { return _composeEmailForError; } protected set { this.SetValue (ref _composeEmailForError, value); } }

        ICommand _backgroundCommand;
        public ICommand BackgroundCommand { get { return _backgroundCommand; } protected set { this.SetValue (ref _backgroundCommand, value); } }

        /// <summary>
        /// Written by hand instead of through SetValue; it raises OnPropertyChanged only when the
        /// value actually changes.
        /// </summary>
        bool _fromPhone;
        public bool FromPhone {
            get { return _fromPhone; }
            protected set {
                if (_fromPhone == value) {
                    return;
                }

                _fromPhone = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>
        /// Every selection handler in this class sets this to true, and nothing here resets it to
        /// false.
        /// </summary>
        bool _hasMadeChange;
        protected bool HasMadeChange {
            get {
                return _hasMadeChange;
            }
            set {
                if (_hasMadeChange == value) {
                    return;
                }

                _hasMadeChange = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>
        /// DefaultDuration is the public-facing name for this field; only subclasses read or write
        /// it.
        /// </summary>
        TimeSpan _currentTimerDuration;
        protected TimeSpan DefaultDuration { get { return _currentTimerDuration; } set { this.SetValue (ref _currentTimerDuration, value); } }

        bool _existingTimeslip;
        public bool ExistingTimeslip { get { return _existingTimeslip; } set { this.SetValue (ref _existingTimeslip, value); } }

        decimal _chargeRateValue;
        public decimal ChargeRateValue { get { return _chargeRateValue; } set { this.SetValue (ref _chargeRateValue, value); } }

        bool _isCreateMode;
        public bool IsCreateMode { get { return _isCreateMode; } protected set { this.SetValue (ref _isCreateMode, value); } }

        /// <summary>
        /// This flag and the two after it record which parts a user has touched: duration from
        /// either time handler, matter from the matter handler, activity from the activity handler.
        /// </summary>
        bool _changedDuration;
        protected bool HasChangedDuration { get { return _changedDuration; } set { this.SetValue (ref _changedDuration, value); } }

        bool _changedMatter;
        protected bool HasChangedMatter { get { return _changedMatter; } set { this.SetValue (ref _changedMatter, value); } }

        bool _changedActivity;
        protected bool HasChangedActivity { get { return _changedActivity; } set { this.SetValue (ref _changedActivity, value); } }

        /// <summary>
        /// Equals on arrays compares references, so assigning a new array with the same contents
        /// still raises a change notification.
        /// </summary>
        String[] _activities;
        public String[] Activities {
            get {
                return _activities;
            }
            set {
                // SetupActivitySelection reads this only once, so the command branch it picks does
                // not follow later changes to the list.
                if (Equals (Activities, value)) {
                    return;
                }

                _activities = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>
        /// True for every source system except LawMaster3, where it tracks whether a matter is
        /// selected. While false, the activity command built without a preset list is disabled.
        /// </summary>
        bool _lawMasterCanSelectActivity;
        public bool LawmasterCanSelectActivity {
            get { return _lawMasterCanSelectActivity; }
            set {
                if (_lawMasterCanSelectActivity == value) {
                    return;
                }

                _lawMasterCanSelectActivity = value;
                OnPropertyChanged ();
            }
        }

        // Setup

        [SuppressMessage ("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Probably shouldn't just look for a specific exception type")]
        public GeneralTimeslipPage (AppController app, INavigationService<IRxnPageModel> nav) : base (app, nav)
        {
            // Set by source system
            ShowChargeCodes = _app.Settings.SourceSystem == SourceSystemKeys.PracticeMaster14Point1Onwards || _app.Settings.SourceSystem == SourceSystemKeys.PracticeEssentials15Point4Onwards || _app.Settings.SourceSystem == SourceSystemKeys.ILAP;
            // PracticeEssentials is also one of the three systems that turn on ShowChargeCodes in
            // the line above.
            IsPE = _app.Settings.SourceSystem == SourceSystemKeys.PracticeEssentials15Point4Onwards;
            // ILAP labels the field as a task code; all other systems, including those without
            // charge codes, keep the charge-code label.
            ChargeCodeTitle = _app.Settings.SourceSystem == SourceSystemKeys.ILAP ? "Task Code" : "Charge Code";
            // _selectedMatter is private to this class and is not yet assigned here, so under
            // LawMaster3 this always starts false until a matter is picked.
            LawmasterCanSelectActivity = _app.Settings.SourceSystem == SourceSystemKeys.LawMaster3 ? SelectedMatter != null : true;
        }

        /// <summary>
        /// An empty hook here; both time handlers call it with updateDates set to true after
        /// storing the new times, and a subclass decides how the duration and dates change.
        /// </summary>
        public virtual void SetTimeslipDuration (TimeSpan duration, bool updateDates = false)
        {
        }

        /// <summary>
        /// Every subscription and command created here is tied to onHide, so a page must call this
        /// again each time it is shown.
        /// </summary>
        public void SetupMatterSelection (CompositeDisposable onHide, IObservable<bool> isNotSubmitted)
        {
            // The Do step pops the matter list before UpdateUIWith applies the selection, so the
            // page closes first and the timeslip state is updated after.
            this.OnReactionTo<MattersListPageModel.MatterSelected> ()
                .Do (_ => _publish (_nav.Pop ()))
                .UpdateUIWith<MattersListPageModel.MatterSelected> (m => {
                HasMadeChange = true;
                SelectedMatter = m.Matter;
                HasChangedMatter = true;
                // Keeps the underlying timeslip in step with the displayed matter; this depends on
                // _current being set.
                _current.AssociateMatter (SelectedMatter);

                // A selection event can carry a null matter, which hides the matter details.
                ShowMatterDetails = SelectedMatter != null;

                if (_app.Settings.SourceSystem == SourceSystemKeys.LawMaster3) {
                    // Reloads the activities for the new matter. The reply comes back on
                    // TimesheetSubscription, where SetupActivitySelection clears a chosen activity
                    // that the new list no longer contains.
                    _app.Timesheet.LookupTimesheetActivities (false, SelectedMatter?.Id);

                    LawmasterCanSelectActivity = SelectedMatter != null;
                }
            })
                .Until (OnError)
                .DisposedBy (onHide);

            // Client parties open a matter list filtered to that party. Any other or absent party
            // opens the tabbed list preselecting the current file number. CombineLatest only
            // produces a value once both the unsubmitted stream and CanEditMatter have emitted,
            // and the command is enabled only while both are true.
            MatterCommand = _publish.OnExecute (_ => {
                if (SelectedParty != null && (SelectedParty.NameType == EntityName.IndividualClient ||
                                              SelectedParty.NameType == EntityName.OrganisationClient)) {
                    return _nav.Push<MattersListPageModel, MattersListPageModel.Cfg> (new MattersListPageModel.Cfg { Party = SelectedParty, ForTimesheet = true });
                } else {
                    return _nav.Push<MattersListTabbedPageModel, MattersListPageModel.Cfg> (new MattersListPageModel.Cfg { SelectedFileNumber = SelectedMatter?.FileNumber, ForTimesheet = true });
                }
            }, isNotSubmitted.CombineLatest (this.OnReaction (p => p.CanEditMatter), (a, b) => a && b)).DisposedBy (onHide);
        }

        public void SetupActivitySelection (CompositeDisposable onHide, IObservable<bool> isNotSubmitted)
        {
            // The branch is chosen once, at setup time, from whatever Activities holds then.
            if ((Activities)?.Any () == true) {
                // With a preset list, the picker shows exactly those activities, and the
                // LawMaster3 matter gate does not apply.
                ActivityCommand = _publish.OnExecute (_ =>
                    _nav.Push<SelectActivityPageModel, SelectActivityPageModel.Cfg> (new SelectActivityPageModel.Cfg { Activities = Activities, SelectedActivity = SelectedActivity?.StringValue, MatterId = SelectedMatter?.Id ?? 0 }),
                    isNotSubmitted.CombineLatest (this.OnReaction (p => p.CanEditActiviy), (a, b) => a && b)).DisposedBy (onHide);
            } else {
                // Without a list, the picker loads activities itself: client activities when no
                // matter is selected, and matter activities unless NeverRequireMatter. A MatterId
                // of 0 stands for no matter. This command also needs LawmasterCanSelectActivity,
                // so under LawMaster3 it stays disabled until a matter is chosen.
                ActivityCommand = _publish.OnExecute (_ => _nav
                    .Push<SelectActivityPageModel, SelectActivityPageModel.Cfg> (
                        new SelectActivityPageModel.Cfg {
                            SelectedActivity = SelectedActivity == null ? null : SelectedActivity.StringValue,
                            ClientActivities = SelectedMatter == null,
                            MatterActivities = !NeverRequireMatter,
                            MatterId = SelectedMatter?.Id ?? 0
                        }),
                    isNotSubmitted.CombineLatest (this.OnReaction (p => p.CanEditActiviy), (a, b) => a && b).CombineLatest (this.OnReaction (p => p.LawmasterCanSelectActivity), (a, b) => a && b)).DisposedBy (onHide);
            }

            // Either id may be null when no activity or matter is selected yet; the rate page
            // receives them as they are.
            ChargeRateCommand = _publish.OnExecute (_ =>
                _nav.Push<SelectChargeRatePageModel, SelectChargeRatePageModel.Cfg> (new SelectChargeRatePageModel.Cfg { ActivityId = SelectedActivity?.Id, MatterId = SelectedMatter?.Id }),
                isNotSubmitted.CombineLatest (this.OnReaction (p => p.CanEditActiviy), (a, b) => a && b)).DisposedBy (onHide);

            this.OnReactionTo<SelectActivityPageModel.ActivitySelected> ()
                .Do (_ => _publish (_nav.Pop ()))
                .UpdateUIWith<SelectActivityPageModel.ActivitySelected> (m => {
                HasMadeChange = true;
                SelectedActivity = m.Activity;
                HasChangedActivity = true;

                // A firm activity is not tied to a matter, so the selected matter is dropped and
                // the matter requirement turned off; any other activity makes a matter required.
                if (SelectedActivity.IsFirmActivity) {
                    SelectedMatter = null;
                    RequireMatter = false;
                } else {
                    RequireMatter = true;
                }

                // Copies the activity text into notes only when the setting is on and the notes
                // are empty or whitespace, so typed notes are never overwritten.
                if (_app.Settings.CopyActivityAsNote && Notes.IsNullOrWhitespace ()) {
                    Notes = SelectedActivity.StringValue;
                    // Strips one trailing parenthesised alphanumeric code. For example, "Drafting
                    // (DRF)" becomes "Drafting ", keeping the space before the bracket.
                    Notes = System.Text.RegularExpressions.Regex.Replace (Notes, @"\([A-Za-z0-9]+\)$", "");
                }
            })
                .Until (OnError)
                .DisposedBy (onHide);

            // Reacts only to activity-list queries. It ignores every source system but LawMaster3,
            // where a matter change triggers a new lookup.
            _app.Timesheet.TimesheetSubscription.Where (s => s is TimesheetActivitiesQuery).Subscribe (s => {
                if (_app.Settings.SourceSystem != SourceSystemKeys.LawMaster3) {
                    return;
                }

                var a = s as TimesheetActivitiesQuery;
                // Activities are matched by their StringValue. If the current choice is missing
                // from the new list, it is cleared so that it cannot be saved against the wrong
                // matter.
                if (SelectedActivity != null && !a.TimesheetActivities.Activities.Any (t => t.StringValue == SelectedActivity.StringValue)) {
                    SelectedActivity = null;
                }
            }).DisposedBy (onHide);

            this.OnReactionTo<SelectChargeRatePageModel.ChargeRateSelected> ().Do (_ => _publish (_nav.Pop ()))
                .UpdateUIWith<SelectChargeRatePageModel.ChargeRateSelected> (cell => {
                    HasMadeChange = true;
                    SelectedChargeRate = cell.ChargeRate;
                }).Until (OnError).DisposedBy (onHide);

            // A typed-in rate has no record of its own, so a ChargeRate with Id -1 is built to
            // stand for it, and the amount is kept in ChargeRateValue.
            this.OnReactionTo<SelectChargeRatePageModel.CustomChargeRateSelected> ().Do (_ => _publish (_nav.Pop ()))
                .UpdateUIWith<SelectChargeRatePageModel.CustomChargeRateSelected> (amount => {
                      HasMadeChange = true;
                      ChargeRateValue = amount.ChargeRate;

                      // The currency format follows the current culture; for an amount of 85 under
                      // en-US, the description reads "Custom - $85.00".
                      SelectedChargeRate = new ChargeRate { Description = string.Format ("Custom - {0:C}", amount.ChargeRate), Id = -1 };
                }).Until (OnError).DisposedBy (onHide);
        }

        /// <summary>
        /// The two commands here open either a plain duration picker or a start-and-end picker.
        /// Both handlers end by passing the new span to SetTimeslipDuration.
        /// </summary>
        public void SetupTimeSelection (CompositeDisposable onHide, IObservable<bool> isNotSubmitted)
        {
            SelectTimeCommand = _publish.OnExecute (_ => {
                // Reads StartTime and EndTime with .Value, so both must be set before the command
                // runs, or an InvalidOperationException is thrown.
                return _nav.Push<SelectTimePageModel, SelectTimePageModel.Cfg> (new SelectTimePageModel.Cfg { BaseTime = EndTime.Value - StartTime.Value });
            }, isNotSubmitted).DisposedBy (onHide);

            StartEndCommand = _publish.OnExecute (_ => {
                // The suggested start is EndDate minus TimeWorked. For example, an end of 17:00
                // with 1:30 worked gives a start of 15:30.
                return _nav.Push<StartsAndEndsPageModel, StartsAndEndsPageModel.Cfg> (new StartsAndEndsPageModel.Cfg {
                    TimerMode = false,
                    UnitsPerHour = _app.Settings.UnitsPerHour,
                    StartTime = EndDate.Subtract (TimeWorked),
                    EndTime = EndDate
                });
            }, isNotSubmitted.CombineLatest (this.OnReaction (p => p.UseStartEndTime), (a, b) => a && b)).DisposedBy (onHide);

            this.OnReactionTo<SelectTimePageModel.TimeSelected> ().Do (_ => _publish (_nav.Pop ()))
                .UpdateUIWith<SelectTimePageModel.TimeSelected> (selected => {
                    // Any time chosen on the duration picker counts as a changed duration, even if
                    // it matches the current one.
                    HasChangedDuration = true;
                HasMadeChange = true;

                SetTimeslipDuration (selected.Time, true);
            }).Until (OnError).DisposedBy (onHide);

            this.OnReactionTo<StartsAndEndsPageModel.StartsAndEndSelected> ().Do (_ => _publish (_nav.Pop ()))
                .UpdateUIWith<StartsAndEndsPageModel.StartsAndEndSelected> (startsEnds => {
                    HasMadeChange = true;
                    EndDate = startsEnds.EndDate;
                    ItemDate = startsEnds.Date;
                    StartTime = startsEnds.StartTime;
                    // Rebuilds the full start moment from the item date plus the time of day. For
                    // example, a date at midnight plus 09:15 gives 09:15 on that date.
                    StartDate = ItemDate.Add (StartTime.Value);
                    EndTime = startsEnds.EndTime;
                    StartIsCurrent = true;

                    // TimeWorked still holds the old value here, because SetTimeslipDuration runs
                    // afterwards. Only a span more than two minutes shorter than before marks the
                    // duration changed. An old 1:00 and new 0:55 gives 5 minutes and is flagged; a
                    // new 1:10 gives a negative difference and is not.
                    if (TimeWorked - (EndTime.Value - StartTime.Value) > TimeSpan.FromMinutes (2)) {
                        HasChangedDuration = true;
                    }

                    // Passes the span, not the end date, so the subclass derives its own duration
                    // and dates from it.
                    SetTimeslipDuration (EndTime.Value - StartTime.Value, true);
                })
                .Until (OnError)
                .DisposedBy (onHide);
        }

        /// <summary>
        /// The notes handler has no Pop step, unlike the other selection handlers in this class.
        /// </summary>
        public void SetupNoteSelection (CompositeDisposable onHide, IObservable<bool> isNotSubmitted)
        {
            this.OnReactionTo<NotesPageModel.NoteSelected> ()
                .UpdateUIWith<NotesPageModel.NoteSelected> (selected => {
                    Notes = selected.Note;
                    HasMadeChange = true;
                })
                .Until (OnError)
                .DisposedBy (onHide);

            // IsSubmitted is read once, when this runs. An unsubmitted slip gets an editor, shown
            // with the Orbit view for the Orbit and LOD app types. A submitted slip gets an alert
            // showing the notes read-only.
            NotesCommand = !IsSubmitted ?
                _publish.OnExecute (_ => {
                if (AppConst.AppVersion == AppType.Orbit || AppConst.AppVersion == AppType.LOD) {
                    return _nav.Push<OrbitNotesPage, NotesPageModel, NotesPageModel.Cfg> (new NotesPageModel.Cfg { Note = Notes, IsSubmitted = IsSubmitted });
                }

                return _nav.Push<NotesPageModel, NotesPageModel.Cfg> (new NotesPageModel.Cfg { Note = Notes, IsSubmitted = IsSubmitted });
            }, isNotSubmitted) :
                _publish.OnExecute (_ => new DialogAlert (Notes, null))
                .DisposedBy (onHide);
        }
    }
}
