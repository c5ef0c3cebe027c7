/*
 * Records one timeslip that spans a date range. Configure seeds the page's fields from a Cfg and
 * the app settings. Show wires the matter, activity, time, note and command handlers into a
 * CompositeDisposable that it returns to the caller. Setup adds reactions that keep the submit
 * state, the time display and the working-day count up to date. Done and Submit copy the page's
 * fields into the shared _current timeslip and publish a CreateMutlipleTimeslipsCommand for
 * StartDate to EndDate, sometimes behind a confirmation question. Timesheet results then come back
 * as success or error actions, which turn off loading and either pop the page or show the error.
 */
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Email;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client;
using BelvoVio.GraphQL.Client.Commands;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Mutation;
using BelvoVio.GraphQL.Client.Query;
using BelvoVio.GraphQL.Client.Query.Commands;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using BelvoVio.GraphQL.Settings;
using BelvoVio.Common;
using BelvoVioApi.External;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Reactive;
using MelnoMex.BelvoVio.Domain;
using MelnoMex.Common.Client.Reactions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    public partial class DateRangePageModel : GeneralTimeslipPage, IViewModelWithCfg<DateRangePageModel.Cfg>
    {
        /// <summary>
        /// Backing field for TotalDays, holding text such as "3 Working Days".
        /// </summary>
        private string totalDays;

        public DateRangePageModel(AppController app, INavigationService<IRxnPageModel> nav)
            : base(app, nav)
        {
            PageTitle = "Timeslip";
            // Submission options appear only when the configured submission type is Draft.
            ShowSubmissionOptions = _app.Settings.SubmissionType == SubmissionType.Draft;
        }

        public virtual void Configure(Cfg cfg)
        {
            // A null timeslip and an Id of 0 both count as new; an existing timeslip marks its
            // duration as already changed.
            ExistingTimeslip = (cfg.Timeslip?.Id ?? 0) != 0;
            // _current is the one instance that every later PopulateAndGetCurrentTimeslip call
            // writes into and that the commands send.
            _current = cfg.Timeslip ?? new TimeslipSummary();
            if(ExistingTimeslip)
            {
                HasChangedDuration = true;
            }
            ShouldToast = cfg.ShouldToastValidationWarning && cfg.IsCreateMode;
            UseStartEndTime = _app.Settings.UseStartEndTime;
            ShowStartEndTime = _app.Settings.ShowStartEndTime;

            SelectedParty = cfg.PartySummary;
            SelectedMatter = cfg.Matter;
            // All three dates start at the cfg's start date, or at the current time when none is
            // given.
            StartDate = EndDate = ItemDate = cfg.StartDate ?? DateTime.Now;
            CanEditMatter = cfg.CanEditMatter;
            CanEditActiviy = cfg.CanEditActivity;
            Notes = cfg.Notes;
            RequireNotes = cfg.RequireNotes;
            IsCreateMode = cfg.IsCreateMode;
            SelectedActivity = new TimesheetActivity { StringValue = cfg.Activity };
            BoundDate = ItemDate.Date;
            Activities = cfg.Activities;
            RequireMatter = cfg.RequireMatter;

            // Charge codes stay visible only if they were already shown and a matter is required.
            ShowChargeCodes = ShowChargeCodes && RequireMatter;

            // A duration from the cfg wins; create mode otherwise uses the default minutes from
            // settings; editing without a duration leaves TimeWorked as it was.
            if(cfg.Duration.HasValue)
            {
                SetTimeslipDuration(cfg.Duration.Value);
            }
            else if(IsCreateMode)
            {
                SetTimeslipDuration(TimeSpan.FromMinutes(_app.Settings.DefaultDurationMinutes));
            }

            if (IsCreateMode)
            {
                SetTimesheetDefaults();
                // In create mode, a range on today ends at the current time and starts TimeWorked
                // earlier, so at 14:30 with one hour worked StartDate becomes 13:30. Any other day
                // starts at 08:00, so 90 minutes gives 08:00 to 09:30.
                if (EndDate.Date == DateTime.Now.Date)
                {
                    EndDate = DateTime.Now;
                }
                if (StartDate.Date == DateTime.Now.Date)
                {
                    StartDate = DateTime.Now - TimeWorked;
                    SetTimeslipDuration(TimeWorked);
                }
                else
                {
                    // move to 8am on start day
                    StartDate = EndDate.Date + TimeSpan.FromHours(8);
                    EndDate = StartDate + TimeWorked;
                    BoundDate = StartDate;
                }
            }
            // ItemDate was set before StartDate could move above, so it is copied again here.
            ItemDate = StartDate; // make sure these are in sync
            if (_app.Settings.SourceSystem == SourceSystemKeys.LawMaster3 && SelectedMatter != null)
            {
                // Activity selection opens for the LawMaster3 source system only when a matter is
                // already selected.
                LawmasterCanSelectActivity = true;
            }
        }

        public string TotalDays
        {
            get { return totalDays; }
            set
            {
                // An equal value returns early, so no change notification is raised.
                if (string.Equals(totalDays, value))
                {
                    return;
                }
                totalDays = value;
                OnPropertyChanged();
            }
        }

        public override IDisposable Show()
        {
            var onHide = new CompositeDisposable();

            // Emits the negation of IsSubmitted and is handed to every selection setup below.
            IObservable<bool> canSubmit = this.OnReaction(p => p.IsSubmitted, true).Select(submitted => !submitted);

            if(ShouldToast)
            {
                // The placeholders take the standard hours per day and the word "units" or
                // "hours", depending on the capture mode.
                ToastText = "You have already recorded a full day ({0} {1}) for this date.".FormatWith(_app.Settings.StandardHoursPerDay, _app.Settings.TimeCaptureMode == TimeMode.Units ? "units" : "hours");
            }

            // Starts at one day; UpdateTotalDays replaces this once Setup's date reaction runs.
            TotalDays = string.Format("{0} Working Days", 1);

            // Each setup adds its subscriptions to onHide, so disposing the returned value tears
            // all of them down.
            SetupMatterSelection(onHide, canSubmit);
            SetupActivitySelection(onHide, canSubmit);
            SetupTimeSelection(onHide, canSubmit);
            SetupNoteSelection(onHide, canSubmit);
            SetupTimeslipCRUDCommands(onHide);

            return onHide;
        }

        public override IObservable<IDisposable> ShowLongRunning()
        {
            var onHide = new CompositeDisposable();

            // Setup runs through RrObservable.Create, and each emission maps to onHide. Setup's
            // own subscriptions are tied to OnHide rather than to this composite.
            var items = RrObservable.Create(Setup);

            return items.Select(o => onHide);
        }

        /// <summary>
        /// Keeps the submit state, the time display and the working-day count in step with the
        /// fields they read, until the page hides.
        /// </summary>
        private void Setup()
        {
            // Recomputes CanSubmit on the UI scheduler whenever any field it reads changes, and
            // stops on an error.
            this.OnReaction(true, RxRvApp.UIScheduler, p => p.IsSubmitted, p => p.SelectedActivity, p => p.SelectedMatter, p => p.RequireMatter,
                    p => p.RequireNotes, p => p.Notes, p => p.TimeWorked, p => p.ShowSubmittedStatus)
                .Do(UpdateCanSubmit)
                .Until(OnError)
                .DisposedBy(OnHide);

            // Time, date, matter or activity changes refresh the duration or units text.
            this.OnReaction(true, RxRvApp.UIScheduler, p => p.TimeWorked, p => p.StartTime, p => p.ItemDate, p => p.SelectedMatter, p => p.SelectedActivity)
                .Do(UpdateTimeDisplay)
                .Until(OnError)
                .DisposedBy(OnHide);

            // Only start and end date changes recount the working days.
            this.OnReaction(true, RxRvApp.UIScheduler, p => p.StartDate, p => p.EndDate)
                .Do(UpdateTotalDays)
                .Until(OnError)
                .DisposedBy(OnHide);
        }

        private void SetupEmailErrorNotification(string toEmail)
        {
            ContactInfo = toEmail;
            // The subject is built from _current's date, file number, title and activity
            // description; the body is empty.
            ComposeEmailForError = _publish.OnExecute(to => new ComposeEmail(new[] { to.ToString() }, "Issue with timeslip {0} - {1} - {2}, {3}".FormatWith(_current.ItemDate, _current.FileNumber, _current.Title, _current.ActivityDescription), string.Empty));
        }

        private void SetupTimeslipCRUDCommands(CompositeDisposable onHide)
        {
            // Done and Submit share the same event builder and differ only in shouldSubmit; both
            // are gated by the CanPressSubmit stream.
            var schedulerChoice = this.OnReaction(p => p.CanPressSubmit, true, RxRvApp.UIScheduler);
            DoneCommand = _publish.OnExecute(create => VerifySubmissionAndCreateTimeslipEvent(), TimeSpan.FromSeconds(1), i => i.ToJson(), schedulerChoice).DisposedBy(onHide);
            SubmitCommand = _publish.OnExecute(create => VerifySubmissionAndCreateTimeslipEvent(true), TimeSpan.FromSeconds(1), i => i.ToJson(), schedulerChoice).DisposedBy(onHide);
            CancelCommand = _publish.OnExecute(a => _nav.Pop()).DisposedBy(onHide);
            // Delete first asks the user, with the RemoveTimeslipCommand attached to the question.
            DeleteCommand = _publish.OnExecute(a => new UserQuestion("Are you sure you want to delete this draft?", new RemoveTimeslipCommand(_current))).DisposedBy(onHide);

            // On success, loading turns off, TimeslipCreated is published and the page is popped.
            this.OnReactionTo<TimesheetSuccessAction>()
                .Do(a => _publish(new ToggleOffLoading()))
                .Do(success =>
                {
                    _publish(new TimeslipCreated(success.Timeslip));
                    _publish(_nav.Pop());
                })
                .Until(OnError)
                .DisposedBy(onHide);

            // On error, loading turns off and the message is shown to the user.
            this.OnReactionTo<TimesheetErrorAction>()
                .Do(a => _publish(new ToggleOffLoading()))
                .Do(error => _publish(new UserError(error.ErrorMessage)))
                .Until(OnError)
                .DisposedBy(onHide);

            // Publishing any of these command types shows the "Saving" indicator; the success,
            // error and error-channel handlers below turn it off.
            Type[] submissionActions = { typeof(CreateTimeslipCommand), typeof(UpdateTimeslipCommand), typeof(SubmitTimeslipCommand), typeof(RemoveTimeslipCommand), typeof(CreateMutlipleTimeslipsCommand) };
            this.OnReaction()
                .Where(t => submissionActions.Contains(t.GetType()))
                .Do(a => _publish(new ToggleIsLoading("Saving")))
                .Until(OnError)
                .DisposedBy(onHide);

            // An error from SubmitMultipleTimeslipsMutation only hides the loading indicator here;
            // no message is shown by this handler.
            _app.ErrorChannel
                .Where(s => s.Data is SubmitMultipleTimeslipsMutation)
                .Subscribe(r =>
                {
                    _publish(new ToggleOffLoading());
                })
                .DisposedBy(onHide);

            _app.Timesheet.TimesheetSubscription
                .Where(s => s is TimeslipCommandResult)
                .Subscribe(r =>
                {
                    // Results are turned into the success and error actions handled above. Success
                    // carries a null timeslip, so TimeslipCreated is published with null.
                    TimeslipCommandResult m = r as TimeslipCommandResult;

                    if (!m.Success)
                    {
                        _publish(new TimesheetErrorAction(m.Error));
                    }
                    else
                    {
                        _publish(new TimesheetSuccessAction(null));
                    }

                }).DisposedBy(onHide);
        }

        private IEvent VerifySubmissionAndCreateTimeslipEvent(bool shouldSubmit = false)
        {
            TimeslipSummary timeslip = PopulateAndGetCurrentTimeslip();
            // Confirmation is asked only when submitting and the submission type is not Draft;
            // Done and Draft submissions publish the command directly.
            bool confirmSubmit = _app.Settings.SubmissionType != SubmissionType.Draft && shouldSubmit;

            // The command carries the populated timeslip together with the full StartDate to
            // EndDate range and the submit flag.
            CreateMutlipleTimeslipsCommand create = new CreateMutlipleTimeslipsCommand(timeslip, StartDate, EndDate, shouldSubmit);

            if (confirmSubmit)
            {
                return new UserQuestion(AppResources.ConfirmSubmissionMessage, create, null, "Confirm");
            }
            else
            {
                return create;
            }
        }

        /// <summary>
        /// Copies the page's fields into _current and returns that same instance. WithTime, when
        /// given, replaces TimeWorked for both the time and the units. Start and end times are
        /// cleared when start and end time are not in use.
        /// </summary>
        public TimeslipSummary PopulateAndGetCurrentTimeslip(TimeSpan? WithTime = null)
        {
            _current.ItemDate = ItemDate.Date;
            _current.TimeWorked = WithTime ?? TimeWorked;
            _current.StartTime = UseStartEndTime ? StartTime : null;
            _current.EndTime = UseStartEndTime ? EndTime : null;
            _current.Note = Notes;
            // The cast truncates toward zero: at 10 units per hour, 1.5 hours gives 15 units.
            Units = (int?)(_app.Settings.UnitsPerHour * (WithTime ?? TimeWorked).TotalHours);
            _current.Units = Units;
            // CalculateUnits is the fallback only when that product gives no value.
            if(!_current.Units.HasValue)
            {
                _current.CalculateUnits(_app.Settings.MinutesInUnit());
            }

            // An Id of -1 counts as no matter selected, the same rule UpdateCanSubmit uses.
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
        /// Rounds up to the whole minute: 90.2 seconds is 1.503 minutes, which rounds up to 2, so
        /// TimeWorked becomes 120 seconds. Exactly 60 seconds stays 60.
        /// </summary>
        public override void SetTimeslipDuration(TimeSpan duration, bool updateDates = false)
        {
            // round up to nearest minute
            TimeSpan rounded = TimeSpan.FromSeconds(Math.Ceiling(duration.TotalSeconds / 60D) * 60D);
            TimeWorked = rounded;
            // Uses nullable arithmetic, so a null StartTime leaves EndTime null here.
            EndTime = StartTime + TimeWorked;

            if (UseStartEndTime)
            {
                // With start and end times in use and no start time yet, the slot ends now and
                // starts the unrounded duration earlier.
                if (EndTime == null)
                {
                    EndTime = DateTime.Now.TimeOfDay;
                    StartTime = EndTime.Value.Subtract(duration);
                }
            }
            else
            {
                // Without start and end times the slot runs from midnight, as on the single
                // timeslip page, so the time picker has a base time.
                StartTime = TimeSpan.Zero;
                EndTime = TimeWorked;
            }

            // A start before midnight (30 minutes at 00:10 gives -00:20) shifts the slot to start
            // at 00:00 and keep its length.
            if (StartTime < TimeSpan.Zero)
            {
                TimeSpan? temp = EndTime - StartTime;
                StartTime = TimeSpan.Zero;
                EndTime = TimeSpan.Zero + temp;
            }
        }

        private void UpdateCanSubmit(Dictionary<string, object> changes)
        {
            SaveText = _current.IsSynced ? "Done" : "Save";
            // A matter is needed only for the Draft submission type with RequireMatter set, and an
            // Id of -1 does not count as a matter.
            bool hasRequiredMatter = _app.Settings.SubmissionType != SubmissionType.Draft || !RequireMatter || (SelectedMatter != null && SelectedMatter.Id != -1);

            CanSubmit = !IsSubmitted
                && SelectedActivity != null && SelectedActivity.StringValue != null
                && hasRequiredMatter
                && (!RequireNotes || !Notes.IsNullOrWhitespace())
                && !(TimeWorked.TotalMinutes < 1D);
            // On Android the button stays pressable even when CanSubmit is false.
            CanPressSubmit = CanSubmit || Xamarin.Forms.Device.OS == Xamarin.Forms.TargetPlatform.Android;
            // Delete needs both a submittable slip and the submitted status to be shown.
            CanDelete = CanSubmit && ShowSubmittedStatus;
        }

        private void UpdateTimeDisplay(Dictionary<string, object> changes)
        {
            // In duration mode the display shows a duration; otherwise it shows units.
            if (_app.Settings.TimeCaptureMode == TimeMode.Duration)
            {
                UpdateDuration();
            }
            else
            {
                UpdateUnits();
            }

            if (StartTime.HasValue)
            {
                // True when adding StartTime and TimeWorked to ItemDate lands on a different
                // weekday, for example a 22:00 start with three hours worked from midnight.
                ExceedsCurrentDay = ItemDate.DayOfWeek != (ItemDate + StartTime.Value + TimeWorked).DayOfWeek;
            }
        }

        private void UpdateTotalDays(Dictionary<string, object> changes)
        {
            int workingDays = 0;
            // Both ends are counted and weekends are skipped, so Monday to the following Monday
            // gives 6. An EndDate before StartDate gives 0.
            for (DateTime day = StartDate.Date; day <= EndDate.Date; day = day.AddDays(1))
            {
                if (day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday)
                {
                    workingDays++;
                }
            }
            TotalDays = string.Format("{0} Working Days", workingDays);
        }

        private void SetTimesheetDefaults()
        {
            // The settings' default matter fills only an empty selection and never replaces a
            // chosen matter.
            if (_app.Settings.DefaultMatter != null && SelectedMatter == null)
            {
                SelectedMatter = _app.Settings.DefaultMatter;
            }
        }

        private void UpdateDuration()
        {
            // Populating first keeps _current in step with the fields before the text is built.
            PopulateAndGetCurrentTimeslip();
            TimeOrUnitsDisplay = MinutesToString.ConvertTotalMinsToString(TimeWorked.TotalMinutes);
        }
        private void UpdateUnits()
        {
            PopulateAndGetCurrentTimeslip();
            // Recomputing the units from _current overrides the per-hour product set during
            // populate, and Units mirrors the result.
            _current.CalculateUnits(_app.Settings.MinutesInUnit());
            Units = _current.Units;
            TimeOrUnitsDisplay = MinutesToString.ConvertUnitsToString(TimeWorked, _app.Settings.MinutesInUnit());
        }

        /// <summary>
        /// Configuration read by Configure; the constructor defaults to create mode with the matter
        /// and activity editable and the validation toast enabled.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public DateTime? StartDate { get; set; }
            public TimeslipSummary Timeslip { get; set; }
            public bool CanEditActivity { get; set; }
            public bool CanEditMatter { get; set; }
            public string Notes { get; set; }
            public MatterSummary Matter { get; set; }
            public TimeSpan? Duration { get; set; }
            public bool IsCreateMode { get; set; }
            public bool RequireNotes { get; set; }
            public bool RequireMatter { get; set; }
            public string Activity { get; set; }
            public bool ShouldToastValidationWarning { get; set; }
            public PartySummary PartySummary { get; set; }
            public bool CanSaveTimers { get; set; }
            public bool FromPhone { get; set; }
            public string[] Activities { get; set; }

            public Cfg()
            {
                IsCreateMode = true;
                CanEditActivity = true;
                CanEditMatter = true;
                Matter = null;
                CanSaveTimers = true;
                ShouldToastValidationWarning = true;
                PartySummary = null;
                FromPhone = false;
            }
        }

        /// <summary>
        ///     ShowMatterSelection
        /// </summary>
        public class ShowMatterSelection : IAction
        {
            /// <summary>
            /// An optional matter string that the selection can start from; null when none is
            /// given.
            /// </summary>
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
        ///     TimeslipCreated
        /// </summary>
        public class TimeslipCreated : IUserAction
        {
            /// <summary>
            /// Set only through the constructor; after a successful save it holds the timeslip from
            /// the success action.
            /// </summary>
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
    }
}
