/*
 * Drives a timer-based timeslip page. Configure builds the page from a Cfg, optionally restoring a
 * stored InProgressTimer whose TimeslipString holds the slip as JSON. Show then wires up commands
 * and reactions. Each picker result (matter, activity, note, time, start/end) updates the page
 * and, once a stored timer exists, writes the refreshed slip JSON and duration back through
 * LocalDb. Starting the timer pauses every other stored timer first, and a half-second Rx timer
 * keeps the elapsed text current while it runs. Submission wraps a create or update command in
 * optional confirmation questions and turns the timesheet subscription's results into success or
 * error actions. Show expects Configure to have run, because its handlers read _timer and
 * _current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Input;
using Newtonsoft.Json;
using BelvoVio.Common;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Commands;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.BelvoVio.Domain;
using MelnoMex.Interfaces.Client;
using MelnoMex.Interfaces.Client.Events;
using static MelnoMex.RxExtensions;
using BelvoVio.Features.Matters.MatterList;
using TimeslipPageModel = BelvoVio.Features.Timesheet.Timeslip.TimeslipPageModel;
using BelvoVio.Features.Navigation;
using BelvoVio.GraphQL.Client.Commands;
using BelvoVio.GraphQL.Settings;
using Xamarin.Forms;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    /// <summary>
    /// Keeps two timer objects. CurrentTimer is the record stored in LocalDb, and _timer is the
    /// live clock whose duration feeds the elapsed text and the rounded slip duration.
    /// </summary>
    public class TimerPageModel : GeneralTimeslipPage, IViewModelWithCfg<TimerPageModel.Cfg>
    {
        
        /// <summary>
        /// Null until Configure restores a stored timer or the first start/stop creates one. While
        /// it is null, the picker handlers change only the page and persist nothing.
        /// </summary>
        private InProgressTimer _currentTimer;
        public InProgressTimer CurrentTimer
        {
            get => _currentTimer;
            set
            {
                if (Equals(_currentTimer, value)) return;
                _currentTimer = value;
                OnPropertyChanged();
            }
        }
        
        private ICommand _startStopTimerCommand;
        public ICommand StartStopTimerCommand {
            get => _startStopTimerCommand;
            private set
            {
                if (Equals(_startStopTimerCommand, value)) return;
                _startStopTimerCommand = value;
                OnPropertyChanged();
            }
        }
        
        private ICommand _resetTimerCommand;
        public ICommand ResetTimerCommand
        {
            get => _resetTimerCommand;
            private set
            {
                if (Equals(_resetTimerCommand, value)) return;
                _resetTimerCommand = value;
                OnPropertyChanged();
            }
        }
        
        private bool _canSaveTimers;
        public bool CanSaveTimers
        {
            get => _canSaveTimers;
            private set
            {
                if (_canSaveTimers == value)
                {
                    return;
                }
                _canSaveTimers = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Configure sets this either to a fresh InProgressTimer or to the same instance as
        /// CurrentTimer. Choosing a time on SelectTimePageModel replaces it with a new stopped
        /// instance, so after that the two no longer share state.
        /// </summary>
        private InProgressTimer _timerValue;
        public InProgressTimer _timer
        {
            get => _timerValue;
            set
            {
                if (Equals(_timerValue, value)) return;
                _timerValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set together with TimerColor from StartIsCurrent and TimeElapsed: "Start" when stopped
        /// at 00:00:00, "Resume" when stopped with time recorded, and "Pause" while running.
        /// </summary>
        private string _timerStartLabel;
        public string TimerStartLabel
        {
            get => _timerStartLabel;
            set
            {
                if (string.Equals(_timerStartLabel, value, StringComparison.Ordinal)) return;
                _timerStartLabel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the subscription returned by UpdateUiWithElapsedTime. Disposing it stops the
        /// half-second refresh and runs its final rounding step. Every path that disposes it also
        /// sets it to null, so later null checks can tell that no refresh is running.
        /// </summary>
        private IDisposable _uiUpdateThreadValue;
        private IDisposable _uiUpdateThread
        {
            get => _uiUpdateThreadValue;
            set
            {
                if (Equals(_uiUpdateThreadValue, value)) return;
                _uiUpdateThreadValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Red only when the timer is stopped with time on it; black otherwise, matching the
        /// "Resume" label.
        /// </summary>
        private Color _timerColor;
        public Color TimerColor
        {
            get => _timerColor;
            set
            {
                if (_timerColor == value) return;
                _timerColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Navigation parameters for Configure. The constructor defaults CanSaveTimers,
        /// ShouldToastValidationWarning and RequireMatter to true. RequireNotes stays false and the
        /// nullable StartDate and Duration stay null unless the caller sets them.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public DateTime? StartDate { get; set; }
            public MatterSummary Matter { get; set; }
            public TimeSpan? Duration { get; set; }
            public string Activity { get; set; }
            public bool ShouldToastValidationWarning { get; set; }
            public InProgressTimer TimerInProgress { get; set; }
            public PartySummary PartySummary { get; set; }
            public bool CanSaveTimers { get; set; }
            public bool RequireNotes { get; set; }
            public bool RequireMatter { get; set; }

            public Cfg()
            {
                CanSaveTimers = true;
                Matter = null;
                ShouldToastValidationWarning = true;
                RequireMatter = true;
                PartySummary = null;
            }
        }

        public TimerPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "Timeslip";
        }

        /// <summary>
        /// Order matters here. Settings and Cfg values are applied first; then, when a stored timer
        /// with slip JSON is supplied, its notes, activity, matter and dates override them. The
        /// label, colour and activity flag are derived last from the final state.
        /// </summary>
        public virtual void Configure(Cfg cfg)
        {
            ShowSubmissionOptions = _app.Settings.SubmissionType == SubmissionType.Draft;
            ShouldToast = cfg.ShouldToastValidationWarning;
            UseStartEndTime = _app.Settings.UseStartEndTime;
            ShowStartEndTime = _app.Settings.ShowStartEndTime;
            SelectedParty = cfg.PartySummary;
            SelectedMatter = cfg.Matter;
            RequireNotes = cfg.RequireNotes;
            RequireMatter = cfg.RequireMatter;
            SelectedActivity = new TimesheetActivity { StringValue = cfg.Activity };
            // Takes the date of ItemDate as it stands before ItemDate is reassigned below.
            // SetTimeslipDuration uses BoundDate as the earliest allowed StartDate.
            BoundDate = ItemDate.Date;
            StartDate = cfg.StartDate ?? DateTime.Now;
            CanSaveTimers = cfg.CanSaveTimers;
            // Charge codes stay visible only if they were already shown and a matter is required.
            ShowChargeCodes = ShowChargeCodes && RequireMatter;
            if (cfg.Duration.HasValue)
            {
                // SetTimeslipDuration rounds the duration up to a whole minute. For example, a
                // Duration of 90 seconds becomes TimeWorked of 2 minutes.
                SetTimeslipDuration(cfg.Duration.Value);
            }
            ItemDate = StartDate;

            TimeElapsed = TimeSpan.Zero.ToString("hh\\:mm\\:ss");
            StartIsCurrent = true;
            // Start from an empty timer and slip. A Cfg timer whose TimeslipString is null is
            // ignored and the page starts as a new slip.
            _timer = new InProgressTimer();
            _current = new TimeslipSummary();
            if (cfg.TimerInProgress?.TimeslipString != null)
            {
                CurrentTimer = cfg.TimerInProgress;
                _timer = CurrentTimer;
                // JsonConvert returns null for the JSON text null. In that case a new slip dated
                // now is used, so the lines below never dereference null.
                var timeslip = _current = JsonConvert.DeserializeObject<TimeslipSummary>(cfg.TimerInProgress.TimeslipString)
                               ?? new TimeslipSummary { ItemDate = DateTime.Now };
                Notes = timeslip.Note;
                SelectedActivity = new TimesheetActivity
                {
                    StringValue = timeslip.ActivityDescription,
                    Id = timeslip.ActivityID.GetValueOrDefault()
                };
                // A missing MatterID or a MatterID of -1 means no matter. SelectedMatter then
                // keeps the value from cfg.Matter.
                if (timeslip.MatterID.HasValue && timeslip.MatterID.Value != -1)
                {
                    SelectedMatter = new MatterSummary
                    {
                        Id = timeslip.MatterID.Value,
                        FileNumber = timeslip.FileNumber,
                        MatterType = timeslip.MatterType,
                        MatterCategory = timeslip.MatterCategory,
                        Client = timeslip.Client
                    };
                    SelectedMatter.Title = timeslip.Title;
                }
                ItemDate = timeslip.ItemDate;
                StartDate = timeslip.ItemDate;
                BoundDate = timeslip.ItemDate.Date;
                // A running stored timer restarts the on-screen refresh and shows "Pause". A
                // stopped one leaves StartIsCurrent true.
                if (cfg.TimerInProgress.IsRunning)
                {
                    _uiUpdateThread = UpdateUiWithElapsedTime();
                    StartIsCurrent = false;
                }
                EndDate = StartDate.Add(_timer.GetDuration());
                // The stored duration is rounded up to whole minutes. For example, 125 seconds
                // gives 125/60 ≈ 2.08, ceiling 3, times 60 = 180 seconds.
                SetTimeslipDuration(TimeSpan.FromSeconds(Math.Ceiling(_timer.GetDuration().TotalSeconds / 60) * 60));
                TimeElapsed = _timer.GetDuration().ToString("hh\\:mm\\:ss");
            }
            // A timer not stored yet (the list's "Create New Timer" entry, or none) is a new slip.
            if (_timer.Id == 0) SetTimesheetDefaults();
            TimerStartLabel = StartIsCurrent ? TimeElapsed == "00:00:00" ? "Start" : "Resume" : "Pause";
            TimerColor = StartIsCurrent ? TimeElapsed == "00:00:00" ? Color.Black : Color.Red : Color.Black;
            // For this one source system, activity selection is enabled as soon as a matter is
            // known. The flag feeds the can-execute stream of ActivityCommand.
            if (_app.Settings.SourceSystem == (int)SourceSystem.Lawmaster && SelectedMatter != null)
            {
                LawmasterCanSelectActivity = true;
            }
        }

        /// <summary>
        /// Every command and subscription set up here is tied to the returned CompositeDisposable,
        /// so disposing it when the page hides tears all of them down together.
        /// </summary>
        public override IDisposable Show()
        {
            var onHide = new System.Reactive.Disposables.CompositeDisposable();
            
            if (ShouldToast)
            {
                // FormatWith fills in the standard hours per day and either "units" or "hours",
                // according to the capture mode.
                ToastText = "You have already recorded a full day ({0} {1}) for this date.".FormatWith(_app.Settings.StandardHoursPerDay,
                    _app.Settings.TimeCaptureMode == TimeMode.Units ? "units" : "hours");
            }
            SetupMatterSelection(onHide);
            SetupActivitySelection(onHide);
            SetupTimeSelection(onHide);
            SetupNoteSelection(onHide);
            SetupTimerButtons(onHide);
            SetupTimeslipCRUDCommands(onHide);
            
            return onHide;
        }

        /// <summary>
        /// Recomputes submit eligibility and the time or units display whenever _current changes.
        /// Both subscriptions are bound to onHide, which the returned observable emits.
        /// </summary>
        public override IObservable<IDisposable> ShowLongRunning()
        {
            var onHide = new System.Reactive.Disposables.CompositeDisposable();
            return RrObservable.Create(() =>
            {
                this.Observe(_ => _current, onHide).Where(p => _current != null).Subscribe(_ =>
                {
                    // The matter rule passes when the submission type is not Draft, when no matter
                    // is required, or when a real matter (Id other than -1) is selected.
                    var canSubmitMatter = ((_app.Settings.SubmissionType != SubmissionType.Draft)
                         || (RequireMatter==false) 
                         || (SelectedMatter != null && SelectedMatter.Id != -1)
                        );

                    // The live clock must show more than one second, so a never-started timer
                    // cannot be submitted.
                    CanSubmit = SelectedActivity != null && SelectedActivity.StringValue != null 
                                && canSubmitMatter 
                                && (RequireNotes == false || !string.IsNullOrWhiteSpace(Notes)) 
                                && _timer.GetDuration().TotalSeconds > 1;
                    // On Android the submit button stays pressable even while CanSubmit is false.
                    CanPressSubmit = CanSubmit
                                     || Device.OS == TargetPlatform.Android;
                });

                this.Observe(_ => _current, onHide).Where(p => _current != null).Subscribe(_ => {
                    if (_app.Settings.TimeCaptureMode == TimeMode.Duration)
                    {
                        UpdateDuration();
                    }
                    else
                    {
                        UpdateUnits();
                    }
                    if (StartTime != null)
                    {
                        // Only the day of the week is compared. For example, ItemDate Monday 00:00
                        // plus a 23:00 start plus 2 hours worked lands on Tuesday, so the flag
                        // becomes true.
                        ExceedsCurrentDay = ItemDate.DayOfWeek != (ItemDate + StartTime.Value+TimeWorked).DayOfWeek;
                    }
                });
            }).Select(_ => onHide);
        }

        private void SetupTimeslipCRUDCommands(System.Reactive.Disposables.CompositeDisposable onHide) {
            // The CanPressSubmit stream is observed on the UI scheduler and enables the submit and
            // done commands. Done builds the same event as submit, but with shouldSubmit false.
            var canPressSubmit = this.OnReaction(p => p.CanPressSubmit, true, RxRvApp.UIScheduler);
            SubmitCommand = _publish.OnExecute(_ => VerifySubmissionAndCreateTimeslipEvent(true), TimeSpan.FromSeconds(1),
                create => create.ToJson(), canPressSubmit).DisposedBy(onHide);
            DoneCommand = _publish.OnExecute(_ => VerifySubmissionAndCreateTimeslipEvent(false), TimeSpan.FromSeconds(1),
                create => create.ToJson(), canPressSubmit).DisposedBy(onHide);
            SubmitCommand = _publish.OnExecute(_ => VerifySubmissionAndCreateTimeslipEvent(true), TimeSpan.FromSeconds(1),
                create => create.ToJson(), canPressSubmit).DisposedBy(onHide);
            CancelCommand = _publish.OnExecute(_ => _nav.Pop()).DisposedBy(onHide);
            // Delete asks for confirmation before publishing a RemoveTimeslipCommand for the
            // current slip.
            DeleteCommand =
                _publish.OnExecute(_ => new UserQuestion("Are you sure you want to delete this draft?",
                    new RemoveTimeslipCommand(_current)))
                .DisposedBy(onHide);

            // On success, hides the loading indicator, removes the stored timer from LocalDb,
            // announces the created slip and leaves the page.
            this.OnReactionTo<TimesheetSuccessAction>()
                .Do(_ => { _publish(new ToggleIsLoading(null)); })
                .Do(success => {
                    LocalDb.DeleteAndNotify(CurrentTimer);
                    _publish(new TimeslipPageModel.TimeslipCreated(success.Timeslip));
                    _publish(_nav.Pop());
                })
                .Until(OnError)
                .DisposedBy(onHide);
            
            // On failure, hides the loading indicator and shows the error message. The page and
            // the stored timer stay as they are.
            this.OnReactionTo<TimesheetErrorAction>()
                .Do(_ => { _publish(new ToggleIsLoading(null)); })
                .Do(error =>
                {
                    _publish(new UserError(error.ErrorMessage, null));
                })
                .Until(OnError)
                .DisposedBy(onHide);

            // Seeing any of these four command types shows the "Saving" indicator. The null
            // ToggleIsLoading in the success and error handlers pairs with it.
            var submissionActions = new[] {
                typeof(CreateTimeslipCommand),
                typeof(UpdateTimeslipCommand),
                typeof(SubmitTimeslipCommand),
                typeof(RemoveTimeslipCommand),
            };
            this.OnReaction().Where(t => submissionActions.Contains(t.GetType())).Do(a =>
            {
                _publish(new ToggleIsLoading("Saving"));
            }).Until(OnError).DisposedBy(onHide);
            // Turns each TimeslipCommandResult from the timesheet subscription into an error or
            // success action, which the two handlers above consume.
            _app.Timesheet.TimesheetSubscription.Where(s => s is TimeslipCommandResult).Subscribe(r => {
                var timeslipResult = r as TimeslipCommandResult;
                if (!timeslipResult.Success)
                {
                    _publish(new TimesheetErrorAction(timeslipResult.Error));
                    return;
                }
                _publish(new TimesheetSuccessAction(null));
            }).DisposedBy(onHide);
        }

        /// <summary>
        /// Applies the note chosen on NotesPageModel. If a stored timer exists, it is re-serialised
        /// with the new note and its current live duration, then saved.
        /// </summary>
        private void SetupNoteSelection(System.Reactive.Disposables.CompositeDisposable onHide)
        {
            this.OnReactionTo<NotesPageModel.NoteSelected>()
                .UpdateUIWith(selected => {    
                    Notes = selected.Note;
                    if (CurrentTimer != null)
                    {
                        var currentTimeslip = PopulateAndGetCurrentTimeslip();
                        CurrentTimer.TimeslipString = currentTimeslip.ToJson();
                        CurrentTimer.SetDuration(_timer.GetDuration());
                        LocalDb.AddAndNotify(CurrentTimer);
                    }
                })
                .Until(this.OnError)
                .DisposedBy(onHide);
            NotesCommand = _publish.OnExecute(_ =>
                _nav.Push<NotesPageModel, NotesPageModel.Cfg>(new NotesPageModel.Cfg {
                    Note = Notes
                }));
        }

        private void SetupTimeSelection(System.Reactive.Disposables.CompositeDisposable onHide)
        {
            // SelectTimeCommand passes the live clock's elapsed time as the starting value of the
            // time picker.
            SelectTimeCommand = _publish.OnExecute(_ =>
                _nav.Push<SelectTimePageModel, SelectTimePageModel.Cfg>(new SelectTimePageModel.Cfg
                {
                    BaseTime = _timer.GetDuration()
                })).DisposedBy(onHide);
			// Enabled only while UseStartEndTime is true. The proposed start is EndDate minus
			// TimeWorked, so the picker opens on the current span.
			StartEndCommand = _publish.OnExecute(_ =>
                _nav.Push<StartsAndEndsPageModel, StartsAndEndsPageModel.Cfg>(new StartsAndEndsPageModel.Cfg {
                    TimerMode = true,
                    UnitsPerHour = _app.Settings.UnitsPerHour,
                    StartTime = EndDate.Subtract(TimeWorked),
                    EndTime = EndDate
                }), this.OnReaction(p => p.UseStartEndTime)).DisposedBy(onHide);
                
                // A chosen time replaces the live clock with a new stopped timer holding that
                // duration, so both the elapsed text and the slip duration restart from the picked
                // value.
                this.OnReactionTo<SelectTimePageModel.TimeSelected>().Do(_ => {
                    _publish(_nav.Pop());
                }).UpdateUIWith(selected => {
                    HasChangedDuration = true;
                    _timer = new InProgressTimer();
                    _timer.SetDuration(selected.Time);
                    TimeElapsed = _timer.GetDuration().ToString("hh\\:mm\\:ss");
                    SetTimeslipDuration(selected.Time);
                    StartIsCurrent = true;
                if (CurrentTimer != null)
                {
                    var currentTimeslip = PopulateAndGetCurrentTimeslip();
                    // The stored timer takes the slip's TimeWorked, which
                    // PopulateAndGetCurrentTimeslip has already rounded up to whole units, and is
                    // then stopped and saved.
                    CurrentTimer.SetDuration(currentTimeslip.TimeWorked);
                    CurrentTimer.TimeslipString = currentTimeslip.ToJson();
                    CurrentTimer.Stop();
                    LocalDb.AddAndNotify(CurrentTimer);
                }
                })
                .Until(this.OnError)
                .DisposedBy(onHide);
                
                // Applies a picked start and end. StartDate becomes the picked date plus its start
                // time, and the page returns to the stopped state.
                this.OnReactionTo<StartsAndEndsPageModel.StartsAndEndSelected>().Do(_ => {
                    _publish(_nav.Pop());
                }).UpdateUIWith(startsEnds => {                
                    EndDate = startsEnds.EndDate;
                    ItemDate = startsEnds.Date;
                    StartTime = startsEnds.StartTime;
                    StartDate = ItemDate + StartTime.Value;
					EndTime = startsEnds.EndTime;
                    StartIsCurrent = true;
                    // Flags a changed duration when TimeWorked exceeds the picked span by more
                    // than two minutes. For example, 60 minutes worked against 9:00–9:55 differs
                    // by 5 minutes, so the flag is set. A span longer than TimeWorked gives a
                    // negative difference and leaves the flag alone.
                    if (TimeWorked - (EndTime.Value - StartTime.Value) > TimeSpan.FromMinutes(2))
                    {
                        HasChangedDuration = true;
                    }

                    if (CurrentTimer != null)
                    {
                        var currentTimeslip = PopulateAndGetCurrentTimeslip();
                        CurrentTimer.SetDuration(currentTimeslip.TimeWorked);
                        CurrentTimer.TimeslipString = currentTimeslip.ToJson();
                        CurrentTimer.Stop();
                        LocalDb.AddAndNotify(CurrentTimer);
                    }

                })
                .Until(this.OnError)
                .DisposedBy(onHide);
        }

        
        private void SetupActivitySelection(System.Reactive.Disposables.CompositeDisposable onHide)
        {
            // Passes the current activity text and the matter Id, or 0 when no matter is selected,
            // to the activity picker. The command's can-execute follows the activity-selection
            // flag.
            ActivityCommand = _publish.OnExecute(_ => _nav.Push<SelectActivityPageModel, SelectActivityPageModel.Cfg>(new SelectActivityPageModel.Cfg(){
                SelectedActivity = SelectedActivity == null? null : SelectedActivity.StringValue,
                MatterId = SelectedMatter?.Id ?? 0,
            }), this.OnReaction(p => p.LawmasterCanSelectActivity)).DisposedBy(onHide);
            this.OnReactionTo<SelectActivityPageModel.ActivitySelected>()
                .Do(_ => {
                    _publish(_nav.Pop());
                    })
                .UpdateUIWith(a => {
                    HasMadeChange = true;
                    SelectedActivity = a.Activity;
                    HasChangedActivity = true;
                    // As on the timeslip page, a firm activity drops the matter and stops
                    // requiring one.
                    if (SelectedActivity.IsFirmActivity)
                    {
                        SelectedMatter = null;
                        RequireMatter = false;
                    }
                    else
                    {
                        RequireMatter = true;
                    }

                    // Keeps the stored timer's slip JSON in step with the new activity and the
                    // possibly cleared matter.
                    if (CurrentTimer != null)
                    {
                        var currentTimeslip = PopulateAndGetCurrentTimeslip();
                        CurrentTimer.TimeslipString = currentTimeslip.ToJson();
                        CurrentTimer.SetDuration(_timer.GetDuration());
                        LocalDb.AddAndNotify(CurrentTimer);
                    }
                })
                .Until(this.OnError)
                .DisposedBy(onHide);           
            // Passes the nullable activity and matter Ids so the picker can offer rates for that
            // pair.
            ChargeRateCommand = _publish.OnExecute(_ => _nav.Push<SelectChargeRatePageModel, SelectChargeRatePageModel.Cfg>(new SelectChargeRatePageModel.Cfg() {
                ActivityId = SelectedActivity?.Id,
                MatterId = SelectedMatter?.Id,
            })).DisposedBy(onHide);

            this.OnReactionTo<SelectChargeRatePageModel.ChargeRateSelected>()
                .Do(_ => {
                    _publish(_nav.Pop());
                })
                .UpdateUIWith(cell => { 
                    HasMadeChange = true;
                    SelectedChargeRate = cell.ChargeRate;
                })
                .Until(this.OnError)
                .DisposedBy(onHide);
            // A custom amount is stored in ChargeRateValue and marked with a rate Id of -1.
            // PopulateAndGetCurrentTimeslip reads -1 as "use the amount" instead of a charge
            // level. The description formats the amount as currency in the current culture.
            this.OnReactionTo<SelectChargeRatePageModel.CustomChargeRateSelected>()
                .Do(_ => {
                    _publish(_nav.Pop());
                })
                .UpdateUIWith(amount => {
                    HasMadeChange = true;
                    ChargeRateValue = amount.ChargeRate;
                    SelectedChargeRate = new ChargeRate() {
                        Description = $"Custom - {amount.ChargeRate:C}",
                        Id = -1,
                    };
                })
                .Until(this.OnError).DisposedBy(onHide);
        }

        /// <summary>
        /// Applies a chosen matter to both the page and _current. For the one source system, it
        /// reloads the activities for that matter and allows activity selection only while a matter
        /// is set.
        /// </summary>
        private void SetupMatterSelection(System.Reactive.Disposables.CompositeDisposable onHide)
        {
            this.OnReactionTo<MattersListPageModel.MatterSelected>()
                .Do(_ => {
                    _publish(_nav.Pop());
                    })
                .UpdateUIWith(m => {
                    SelectedMatter = m.Matter;
                    HasChangedMatter = true;
                    _current.AssociateMatter(SelectedMatter);
                    ShowMatterDetails = SelectedMatter != null;
                    if (_app.Settings.SourceSystem == (int)SourceSystem.Lawmaster)
                    {
                        _app.Timesheet.LookupTimesheetActivities(false, SelectedMatter?.Id);
                        LawmasterCanSelectActivity = SelectedMatter != null;
                    }

                    if (CurrentTimer != null)
                    {
                        var currentTimeslip = PopulateAndGetCurrentTimeslip();
                        CurrentTimer.TimeslipString = currentTimeslip.ToJson();
                        CurrentTimer.SetDuration(_timer.GetDuration());
                        LocalDb.AddAndNotify(CurrentTimer);
                    }
                })                
                .Until(this.OnError)
                .DisposedBy(onHide);
            
            // If the selected party is an individual or organisation client, opens the plain
            // matter list filtered to that party. Otherwise opens the tabbed list, preselecting
            // the current file number.
            this.MatterCommand = _publish.OnExecute(_ =>
            {
                if (SelectedParty != null)
                {
                    if (SelectedParty.NameType == EntityName.IndividualClient
                        || SelectedParty.NameType == EntityName.OrganisationClient)
                    {
                        return _nav.Push<MattersListPageModel, MattersListPageModel.Cfg>(new MattersListPageModel.Cfg {
                            Party = SelectedParty,
                            ForTimesheet = true,
                        });
                    }
                }

                return _nav.Push<MattersListTabbedPageModel, MattersListPageModel.Cfg>(new MattersListPageModel.Cfg {
                    SelectedFileNumber = SelectedMatter == null? null : SelectedMatter.FileNumber,
                    ForTimesheet = true,
                });
            }).DisposedBy(onHide);
        }

        
        /// <summary>
        /// Wires start/stop, reset and leave actions. Each start or stop ends by re-serialising the
        /// slip into CurrentTimer and saving it, so the stored record always reflects the last
        /// button press.
        /// </summary>
        private void SetupTimerButtons(System.Reactive.Disposables.CompositeDisposable onHide)
        {
            this.OnReactionTo<StartStopTimer>().Do(next => {
                // The first start/stop on a new slip creates the stored timer record lazily.
                if (CurrentTimer == null)
                {
                    CurrentTimer = new InProgressTimer()
                    {
                        TimeslipString = PopulateAndGetCurrentTimeslip().ToJson()
                    };
                }
                if (_timer.IsRunning)
                {
                    // Disposing the refresh subscription runs its final step, which rounds the
                    // slip duration up to whole minutes.
                    _timer.Stop();
                    _uiUpdateThread?.Dispose();
                    _uiUpdateThread = null;
                    StartIsCurrent = true;
                    CurrentTimer.IsRunning = false;
                    CurrentTimer.LastOpened = DateTime.Now;
                    CurrentTimer.SetDuration(_timer.GetDuration());
                }
                else
                {
                    // Before starting, every stored timer is paused. Running ones are credited
                    // with the time since their LastOpened, and all are written back
                    // synchronously. Starting this timer therefore stops any other one in the
                    // store.
                    var timers = LocalDb.SelectAll<InProgressTimer>().ToList();
                    timers.ForEach(s =>
                    {
                        if (s.IsRunning)
                        {
                            s.AddDuration(DateTime.Now - s.LastOpened);
                        }

                        s.IsRunning = false;
                    });
                    LocalDb.Db.UpdateAllAsync(timers).Wait();
                    _timer.Start();
                    _uiUpdateThread?.Dispose();
                    _uiUpdateThread = UpdateUiWithElapsedTime();
                    CurrentTimer.IsRunning = true;
                    CurrentTimer.SetDuration(_timer.GetDuration());
                    StartIsCurrent = false;
                }
                CurrentTimer.TimeslipString = PopulateAndGetCurrentTimeslip().ToJson();
                TimerStartLabel = StartIsCurrent ? TimeElapsed == "00:00:00" ? "Start" : "Resume" : "Pause";
                TimerColor = StartIsCurrent ? TimeElapsed == "00:00:00" ? Color.Black : Color.Red : Color.Black;
                LocalDb.AddAndNotify(CurrentTimer);

            }).Until(this.OnError)
            .DisposedBy(onHide);
            
            // Only a timer that already has a stored Id is deleted. The page is left in either
            // case.
            this.OnReactionTo<ResetTimer>().Do(_ =>
            {
                if (CurrentTimer != null && CurrentTimer.Id != 0)
                {
                    LocalDb.DeleteAndNotify(CurrentTimer);
                }
                _publish(_nav.Pop());
            })
            .Until(this.OnError)
            .DisposedBy(onHide);

            // Listens for the nested TimeslipCreated type, not the TimeslipPageModel one published
            // on success.
            this.OnReactionTo<TimeslipCreated>().Do(_ =>
            {
                _publish(_nav.Pop());
            })
            .Until(this.OnError)
            .DisposedBy(onHide);
            
            // When the page is shown again with the clock still running, the refresh restarts. The
            // disposable added below stops it when the page hides.
            if (_timer.IsRunning && _uiUpdateThread == null)
            {
                _uiUpdateThread = UpdateUiWithElapsedTime();
            }
            onHide.Add(System.Reactive.Disposables.Disposable.Create(() =>
            {
                _uiUpdateThread?.Dispose();
                _uiUpdateThread = null;
            }));

            // Leaving through this command keeps the timer as last saved, so a running timer keeps
            // counting in the store.
            BackgroundCommand = _publish.OnExecute(_ => _nav.Pop());
            StartStopTimerCommand = _publish.OnExecute(new StartStopTimer()).DisposedBy(onHide);

            // Reset asks for confirmation with a "Delete" option and publishes ResetTimer only
            // through that question.
            ResetTimerCommand = _publish.OnExecute(_ =>
                    new UserQuestion($"Are you sure you want to discard this timer?", new ResetTimer(), null, "Delete"))
                .DisposedBy(onHide);
        }

        /// <summary>
        /// Ticks now and then every half second, updating the elapsed text on the UI. When the
        /// subscription ends, whether by dispose or by error, the final step writes the last
        /// elapsed text and sets the slip duration rounded up to whole minutes; for example, 61
        /// seconds becomes 120 seconds.
        /// </summary>
        private IDisposable UpdateUiWithElapsedTime()
        {
            return Observable.Timer(DateTimeOffset.Now, TimeSpan.FromSeconds(0.5))
                .UpdateUIWith(_ =>
                {
                    TimeElapsed = _timer.GetDuration().ToString("hh\\:mm\\:ss");
                    TimeWorked = CurrentTimer?.GetDuration() ?? TimeSpan.Zero + _timer.GetDuration();
                })
                .FinallyR(() =>
                {
                    TimeElapsed = _timer.GetDuration().ToString("hh\\:mm\\:ss");
                    SetTimeslipDuration(TimeSpan.FromSeconds(Math.Ceiling(_timer.GetDuration().TotalSeconds/60)*60));

                }).Until(OnError);
        }

        /// <summary>
        /// Builds a create command for a new slip or an update for an existing one. That command is
        /// wrapped in a "not for today" question when WarnIfNotToday applies. When submitting under
        /// a non-Draft submission type, a submission confirmation goes outermost, so the user
        /// answers it before the date warning.
        /// </summary>
        private IEvent VerifySubmissionAndCreateTimeslipEvent(bool shouldSubmit = false)
        {
            var timeslip = PopulateAndGetCurrentTimeslip();
            var warnDate = _app.Settings.WarnIfNotToday; 
            // This flag is true when the slip is not dated today and the setting
            // asks for a warning. That adds a confirmation step.
            var warnNotToday = (timeslip.ItemDate.Date != DateTime.Today) &&
                               (warnDate);
            var confirmWhenSubmit = (_app.Settings.SubmissionType != SubmissionType.Draft) && (shouldSubmit);
            var actionEvent = !ExistingTimeslip
                ? (IEvent) new CreateTimeslipCommand(timeslip, shouldSubmit)
                : new UpdateTimeslipCommand(timeslip, shouldSubmit);
            var timeslipSetupAction = !warnNotToday
                                          ? actionEvent
                                          : new UserQuestion(
                                              "Your current Timeslip is not for today, are you sure you wish to continue?",
                                              actionEvent);
            if (confirmWhenSubmit)
            {
                return new UserQuestion(AppResources.ConfirmSubmissionMessage, timeslipSetupAction);
            }

            return timeslipSetupAction;
        }
        
        /// <summary>
        /// Writes the page state into _current and returns that same instance. UnitsPerHour drives
        /// the rounding. For example, 10 units per hour and 20 minutes worked give 10 × 0.333 =
        /// 3.33, ceiling 4 units, so TimeWorked becomes 4/10 hour = 24 minutes. WithTime, when
        /// given, replaces TimeWorked for the unit count.
        /// </summary>
        public TimeslipSummary PopulateAndGetCurrentTimeslip(TimeSpan? WithTime=null)
        {
            var minsInUnit = _app.Settings.UnitsPerHour;
            Units = (int) Math.Ceiling(minsInUnit * (WithTime ?? TimeWorked).TotalHours);
            TimeSpan time = TimeSpan.FromHours((double)Units.Value / _app.Settings.UnitsPerHour);
            _current.ItemDate = this.ItemDate.Date;
            _current.TimeWorked = time;
            _current.StartTime = UseStartEndTime ? this.StartTime : null;
            _current.EndTime = UseStartEndTime ? this.EndTime : null;
            _current.Note = this.Notes;
            // A real selected rate sets the charge level and resets the rate. A custom or absent
            // rate with a non-zero amount sets the amount and clears the level. With neither, the
            // charge fields already on _current stay unchanged.
            if ((SelectedChargeRate?.Id ?? -1) != -1)
            {
                _current.ChargeLevelID = SelectedChargeRate?.Id;
                _current.ChargeRate = default;
            }
            else if (ChargeRateValue != decimal.Zero)
            {
                _current.ChargeLevelID = null;
                _current.ChargeRate = ChargeRateValue;
            }

            _current.Units = Units;
            if (_current.Units == null)
            {
                _current.CalculateUnits(_app.Settings.MinutesInUnit());
            }
            // A null matter or one with Id -1 leaves whatever matter _current already carries.
            if (SelectedMatter != null && SelectedMatter.Id != -1)
            {
                _current.AssociateMatter(SelectedMatter);
            }

            if (SelectedActivity != null)
            {
                _current.AssociateActivity(SelectedActivity);
            }

            return _current;
        }
        

        /// <summary>
        /// Rounds the duration up to a whole minute (90 seconds becomes 2 minutes) and derives
        /// EndTime from StartTime. With updateDates, the start is recomputed backwards from
        /// EndDate. The start is clamped to BoundDate. When the span crosses midnight or start/end
        /// times are off, the start moves to midnight of EndDate's date; for example, 45 minutes
        /// gives 00:00–00:45. A negative StartTime is shifted to zero while keeping the span
        /// length.
        /// </summary>
        public override void SetTimeslipDuration(TimeSpan duration, bool updateDates = false)
        {

            var actualDu = TimeSpan.FromSeconds(Math.Ceiling(duration.TotalSeconds/60)*60); 
            TimeWorked = actualDu;
            
            EndTime = StartTime + TimeWorked;
            
            if (updateDates)
            {
                StartDate = EndDate - TimeWorked;
                StartTime = StartDate.TimeOfDay;
                EndTime = EndDate.TimeOfDay;
            }

            if (StartDate < BoundDate)
            {
                StartDate = BoundDate;
                StartTime = StartDate.TimeOfDay;
                EndDate = StartDate.Add(TimeWorked);
                EndTime = EndDate.TimeOfDay;
            }
            if (StartDate.Date < EndDate.Date || !UseStartEndTime)
            {
                StartDate = EndDate.Date;
                StartTime = StartDate.TimeOfDay;
                EndDate = StartDate.Add(TimeWorked);
                EndTime = EndDate.TimeOfDay;
            }
            if (StartTime < TimeSpan.Zero)
            {
                var endMinusStart = EndTime - StartTime;
                StartTime = TimeSpan.Zero;
                var newStart = TimeSpan.Zero;
                EndTime = newStart + endMinusStart;
            }
        }
        

        /// <summary>
        /// Uses the settings' default matter only when none is selected yet.
        /// </summary>
        private void SetTimesheetDefaults()
        {
            if (_app.Settings.DefaultMatter != null && SelectedMatter == null)
            {
                SelectedMatter = _app.Settings.DefaultMatter;
            }
        }

        /// <summary>
        /// Refreshes _current and shows TimeWorked as standard minutes text.
        /// </summary>
        private void UpdateDuration()
        {                    
            PopulateAndGetCurrentTimeslip();
            TimeOrUnitsDisplay = MinutesToString.ConvertTotalMinsToString(TimeWorked.TotalMinutes, "standard");
        }
        

        /// <summary>
        /// Recalculates the units on _current from MinutesInUnit, replacing the unit count set by
        /// PopulateAndGetCurrentTimeslip, then shows TimeWorked in units.
        /// </summary>
        private void UpdateUnits()
        {
            PopulateAndGetCurrentTimeslip();
            var minsInUnit = _app.Settings.MinutesInUnit();
            _current.CalculateUnits(minsInUnit);
            Units = _current.Units;
            TimeOrUnitsDisplay = MinutesToString.ConvertUnitsToString(TimeWorked, minsInUnit);
        }
        /// <summary>
        /// Action carrying an optional default matter string; the parameterless constructor leaves
        /// it null.
        /// </summary>
        public class ShowMatterSelection : IAction, IEvent, IUserAction
        {
            
            public string DefaultMatter { get; set; }

            public ShowMatterSelection(string defaultMatter = null)
            {
                DefaultMatter = defaultMatter;
            }
            public ShowMatterSelection()
            {

            }
        }

        /// <summary>
        /// Event that makes this page leave when received.
        /// </summary>
        public class TimeslipCreated : IUserAction, IAction, IEvent
        {
            public TimeslipSummary Timeslip { get; private set; }
            public bool FromPhone { get; set; }

            public TimeslipCreated(TimeslipSummary timeslip)
            {
                Timeslip = timeslip;
            }
            public TimeslipCreated()
            {

            }
        }

        /// <summary>
        /// Marker action published by StartStopTimerCommand and handled in SetupTimerButtons.
        /// </summary>
        public class StartStopTimer : IAction, IEvent, IUserAction
        {
            
        }

        /// <summary>
        /// Marker action published only through the reset confirmation question.
        /// </summary>
        public class ResetTimer : IAction, IEvent, IUserAction
        {
            
        }
    }
}
