/*
 * View model for a page that creates, views, edits, submits or deletes one timeslip. Configure
 * copies a Cfg into page state and seeds the dates, duration and selections; Show then wires the
 * selection, navigation and save commands, and ShowLongRunning keeps the submit flags and time
 * display in step with the fields. Before a save, PopulateAndGetCurrentTimeslip writes the fields
 * back into the shared _current summary, which is wrapped in a command and published. Results from
 * the timesheet subscription become success or error actions, which either pop the page or show
 * the error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Windows.Input;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Common;
using BelvoVio.Controls;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.BelvoVio_Mobile.SmartSettings;
using BelvoVio.Features.Email;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Commands;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Commands;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using BelvoVio.GraphQL.Settings;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using Xamarin.Forms;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.Timesheet.Timeslip
{
	public class TimeslipPageModel : GeneralTimeslipPage, IViewModelWithCfg<TimeslipPageModel.Cfg>
	{
		/// <summary>
		/// Values for Configure; with no values set, the page opens in create mode with a required
		/// matter, editable activity and matter, and no preset date.
		/// </summary>
		public class Cfg : PropertiesBasedCfg
		{
			public DateTime? StartDate { get; set; } = null;

			public TimeslipSummary Timeslip { get; set; }

			public bool CanEditActivity { get; set; } = true;

			public bool CanEditMatter { get; set; } = true;

			public string Notes { get; set; }

			public MatterSummary Matter { get; set; } = null;

		    public TimeSpan? Duration { get; set; } = null;

			public bool IsCreateMode { get; set; } = true;

			public bool RequireNotes { get; set; }
            
			public bool RequireMatter { get; set; } = true;

			public string Activity { get; set; }

		    public bool ShouldToastValidationWarning { get; set; } = false;
            
		    public PartySummary PartySummary { get; set; } = null;

		    public bool FromPhone { get; set; } = false;

			public string[] Activities { get; set; }

		    public bool CanChangeNotes { get; set; } = true;

		    public bool CanChangeTime { get; set; } = true;

            public string CustomLabel { get; set; }

            public bool CanChangeDate { get; set; } = false;
		}

		/// <summary>
		/// Action carrying an optional matter to preselect when matter selection opens.
		/// </summary>
		public class ShowMatterSelection : IAction, IUserAction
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
		/// Published after a successful save; FromPhone is copied from the page so listeners can
		/// tell where the slip came from.
		/// </summary>
		public class TimeslipCreated : IUserAction, IAction
		{
			public TimeslipSummary Timeslip { get; private set; }

			public bool FromPhone { get; set; } = false;

			public TimeslipCreated(TimeslipSummary timeslip)
			{
				Timeslip = timeslip;
			}

			public TimeslipCreated()
			{
			}
		}

		private ICommand backCommand;
		public ICommand BackCommand
		{
			get { return backCommand; }
			set
			{
				// Equal commands raise no change notification.
				if (Equals(backCommand, value))
				{
					return;
				}

				backCommand = value;
				OnPropertyChanged();
			}
		}

		private string customLabel;

		public string CustomLabel
		{
			get { return customLabel; }
			set
			{
				// Ordinal comparison, so a change in case alone still counts as a new label.
				if (String.Equals(customLabel, value, StringComparison.Ordinal))
				{
					return;
				}

				customLabel = value;
				// CustomLabelExists depends on this field, so its change is raised together with
				// the label's own.
				OnPropertyChanged(nameof(CustomLabelExists));
				OnPropertyChanged();
			}
		}

		public bool CustomLabelExists => !CustomLabel.IsNullOrWhitespace();

        private bool canChangeDate = false;

        public bool CanChangeDate {
            get {
                return canChangeDate;
            }
            set {
                if (canChangeDate == value) return;
                canChangeDate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Configure later replaces these flags with the values from Cfg.
        /// </summary>
        public TimeslipPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
		{
			PageTitle = "Timeslip";
			CanChangeTime = true;
		    CanChangeNotes = true;
		}

		public virtual void Configure(Cfg cfg)
		{
            CanChangeNotes = cfg.CanChangeNotes;
            CanChangeTime = cfg.CanChangeTime;
            // An id of 0 or no timeslip means a new slip, and a blank summary then takes the place
            // of _current.
            ExistingTimeslip = (cfg.Timeslip?.Id ?? 0) != 0;
            _current = cfg.Timeslip ?? new TimeslipSummary();
            if (ExistingTimeslip)
            {
                // Existing slips count as having a chosen duration, so the default-time warning is
                // not shown when they are saved.
                HasChangedDuration = true;
            }
            // Submission options appear only in create mode, and only when the settings use draft
            // submission or the slip already exists.
            ShowSubmissionOptions =
                ((_app.Settings.SubmissionType == SubmissionType.Draft && cfg.IsCreateMode) || (cfg.IsCreateMode && ExistingTimeslip));
		    FromPhone = cfg.FromPhone;
		    ShouldToast = cfg.ShouldToastValidationWarning && cfg.IsCreateMode;
		    UseStartEndTime = _app.Settings.UseStartEndTime;
            ShowStartEndTime = _app.Settings.ShowStartEndTime;
            SelectedParty = cfg.PartySummary;
		    SelectedMatter = cfg.Matter;
			// The date comes first from Cfg.StartDate, then from the timeslip's ItemDate, then
			// from the current time.
			StartDate = EndDate = ItemDate = cfg.StartDate ?? cfg.Timeslip?.ItemDate ?? DateTime.Now;
			CanEditMatter = cfg.CanEditMatter;
			// Activity stays editable whenever no activity is preset, whatever CanEditActivity
			// says.
			CanEditActiviy = cfg.Activity.IsNullOrWhitespace() || cfg.CanEditActivity;
			Notes = cfg.Notes;
            RequireNotes = cfg.RequireNotes;
		    RequireMatter = cfg.RequireMatter;
			IsCreateMode = cfg.IsCreateMode;
			SelectedActivity = new TimesheetActivity { StringValue = cfg.Activity };
            BoundDate = ItemDate.Date;
			ShowChargeCodes = ShowChargeCodes && RequireMatter;
            NeverRequireMatter = !RequireMatter;
            CustomLabel = cfg.CustomLabel;
            CanChangeDate = cfg.CanChangeDate;
            // An explicit duration wins; otherwise only create mode falls back to the settings
            // default, so an edited slip keeps its stored duration.
            if (cfg.Duration != null)
			{
				SetTimeslipDuration(cfg.Duration.Value);
			}
			else if (IsCreateMode)
			{
				SetTimeslipDuration(TimeSpan.FromMinutes(_app.Settings.DefaultDurationMinutes));
			}
            // In create mode a slip for today ends now and starts TimeWorked earlier, e.g. 30
            // minutes at 14:30 gives 14:00 to 14:30; a slip for another day starts at 08:00 of
            // that day and BoundDate moves to 08:00.
            if (IsCreateMode)
            {
                SetTimesheetDefaults();
                if (EndDate.Date == DateTime.Now.Date)
                {
                    EndDate = DateTime.Now;
                }
                if (StartDate.Date == DateTime.Now.Date)
                {
                    StartDate = DateTime.Now - TimeWorked;
                    // Calling this again recomputes StartTime and EndTime from the dates that were
                    // just moved.
                    SetTimeslipDuration(TimeWorked);
                }
                else
                {
                    // Make sure that this timeslip will fit on this day
                    StartDate = EndDate.Date + TimeSpan.FromHours(8);
                    EndDate = StartDate + TimeWorked;
                    BoundDate = StartDate;
                }
            }
			// ItemDate follows the start after these adjustments.
			ItemDate = StartDate;
			if (!IsCreateMode)
			{
				Analytics.TrackEvent("View Timeslip", new Dictionary<string, string>
				{
					{ "Tenant", _app.User.TenantId}
				});
				ShowSubmittedStatus = true;
				// With no timeslip in Cfg, the submitted result falls back to the page's own
				// IsSubmitted value.
				ShowSubmittedResult = cfg.Timeslip?.IsSynced ?? IsSubmitted;
			}

			// Runs after the defaults, so values stored on the timeslip replace them.
			if (cfg.Timeslip != null)
			{
				PopulateVmWith(cfg.Timeslip);
			}
			// Snapshot of the duration once every adjustment above has run.
			DefaultDuration = TimeWorked;

            CanSubmit = ShowSubmittedStatus = true;
		    // For this source system, activity selection opens only once a matter is known.
		    if (_app.Settings.SourceSystem == (int)SourceSystem.Lawmaster && SelectedMatter != null)
		    {
                LawmasterCanSelectActivity = true;    
            }
		}

		public override IDisposable Show()
		{
			var onHide = new CompositeDisposable();

            // Selections are enabled only while the slip is unsubmitted; time changes also need
            // CanChangeTime.
            var notSubmitted = this.OnReaction(p => p.IsSubmitted).Select(submitted => !submitted);
            var canChangeTime = this.OnReaction(p => p.CanChangeTime).Select(canChange => canChange && !IsSubmitted);

		    if (ShouldToast)
		    {
		        // The unit word follows the capture mode, e.g. "(8 hours)" or "(8 units)".
		        ToastText = $"You have already recorded a full day ({_app.Settings.StandardHoursPerDay} {(_app.Settings.TimeCaptureMode == TimeMode.Units ? "units" : "hours")}) for this date.";
            }

			SetupMatterSelection(onHide, notSubmitted);
			SetupActivitySelection(onHide, notSubmitted);
			SetupTimeSelection(onHide, canChangeTime);
			SetupNoteSelection(onHide, notSubmitted);
			SetupTimeslipCRUDCommands(onHide);

            // With unsaved changes, going back first asks the user, with the pop as the confirmed
            // action; otherwise it pops at once.
            BackCommand = _publish.OnExecute<IEvent>(e =>
            {
                if (HasMadeChange)
                {
                    return new UserQuestion("Are you sure you want to go back without saving?", _nav.Pop(false), null, "");
                }

                return _nav.Pop(false);
            });

			// Disposing this removes every subscription and command that the setup calls
			// registered.
			return onHide;
		}

        public override IObservable<IDisposable> ShowLongRunning()
		{
		    var onHide = new CompositeDisposable();

            // Keeps the submit state and the time display in step with the fields they read.
            return RrObservable.Create(() =>
            {
                this.OnReaction(true, RxRvApp.UIScheduler, p => p.IsSubmitted, p => p.SelectedActivity, p => p.SelectedMatter, p => p.RequireMatter,
                        p => p.RequireNotes, p => p.Notes, p => p.TimeWorked, p => p.ShowSubmittedStatus)
                    .Do(_ =>
                    {
                        // Synced slips show "Done" instead of "Save".
                        SaveText = _current.IsSynced ? "Done" : "Save";
                        // A matter is enforced only for draft submission with RequireMatter set;
                        // an Id of -1 counts as no matter.
                        var hasRequiredMatter = _app.Settings.SubmissionType != SubmissionType.Draft || !RequireMatter || (SelectedMatter != null && SelectedMatter.Id != -1);
                        // Needs an unsubmitted slip, an activity with text, notes when required,
                        // and at least one full minute of time worked.
                        CanSubmit = !IsSubmitted
                            && SelectedActivity != null && SelectedActivity.StringValue != null
                            && hasRequiredMatter
                            && (!RequireNotes || !Notes.IsNullOrWhitespace())
                            && !(TimeWorked.TotalMinutes < 1D);
                        // On Android the submit button stays pressable even when CanSubmit is
                        // false.
                        CanPressSubmit = CanSubmit || Xamarin.Forms.Device.OS == Xamarin.Forms.TargetPlatform.Android;
                        CanDelete = CanSubmit && ShowSubmittedStatus;
                    })
                    .Until(OnError)
                    .DisposedBy(onHide);

                // Recomputes the time or units text whenever the time, date, matter or activity
                // changes.
                this.OnReaction(true, RxRvApp.UIScheduler, p => p.TimeWorked, p => p.StartTime, p => p.ItemDate, p => p.SelectedMatter, p => p.SelectedActivity)
                    .Do(_ =>
                    {
                        if (_app.Settings.TimeCaptureMode == TimeMode.Duration) UpdateDuration();
                        else UpdateUnits();
                    })
                    .Until(OnError)
                    .DisposedBy(onHide);
            }).Select(x => onHide);
		}

	    /*

		The DoneCommand is when a user fills in a timeslip, but doesn't submit it
		ContactInfo + ComposeEmailForError are so a user can email support when a timeslip submission fails
		SubmitCommand is when a user presses submit on their timeslip
		CancelCommand is when the user has pressed back and has decided not to save the timeslip
		DeleteCommand is when the user has decided to remove the unsubmitted timeslip
	    */
	    private void SetupEmailErrorNotification(string toEmail)
        {
            ContactInfo = toEmail;
            // The recipient is the command parameter as text; the subject names the slip's date,
            // file number, title and activity.
            ComposeEmailForError = _publish.OnExecute(to =>
            {
                return new ComposeEmail(new []{ to.ToString()}, $"Issue with timeslip {_current.ItemDate} - {_current.FileNumber} - {_current.Title}, {_current.ActivityDescription}", string.Empty);
            });
        }

        private void SetupTimeslipCRUDCommands(CompositeDisposable onHide)
        {
            // Both save commands become pressable only while CanPressSubmit is true.
            var canPressSubmit = this.OnReaction(p => p.CanPressSubmit, true, RxRvApp.UIScheduler);

            DoneCommand = _publish.OnExecute<IEvent>(a =>
            {
                return VerifySubmissionAndCreateTimeslipEvent();
            }, TimeSpan.FromSeconds(1), create => StringExtensions.ToJson(create), canPressSubmit).DisposedBy(onHide);

            // Same path as DoneCommand, but the create or update command is told to submit.
            SubmitCommand = _publish.OnExecute<IEvent>(a =>
            {
                return VerifySubmissionAndCreateTimeslipEvent(true);
            }, TimeSpan.FromSeconds(1), create => StringExtensions.ToJson(create), canPressSubmit).DisposedBy(onHide);

            CancelCommand = _publish.OnExecute(a => _nav.Pop(false)).DisposedBy(onHide);

            DeleteCommand = _publish.OnExecute(a =>
            {
                // Delete only proceeds after the user confirms; the command removes the _current
                // slip.
                return new UserQuestion("Are you sure you want to delete this draft?", new RemoveTimeslipCommand(_current), null, "Confirm");
            }).DisposedBy(onHide);

            // Success hides the loading indicator, announces the slip and then pops the page, in
            // that order.
            this.OnReactionTo<TimesheetSuccessAction>().Do(success =>
            {
                _publish(new ToggleIsLoading());
            }).Do(success =>
            {
                _publish(new TimeslipCreated(success.Timeslip) { FromPhone = FromPhone });
                _publish(_nav.Pop(false));
            }).Until(OnError).DisposedBy(onHide);

            // Failure hides the loading indicator and shows the error message, leaving the page
            // open.
            this.OnReactionTo<TimesheetErrorAction>().Do(success =>
            {
                _publish(new ToggleIsLoading());
            }).Do(error =>
            {
                _publish(new UserError(error.ErrorMessage));
            }).Until(OnError).DisposedBy(onHide);

            var submissionActions = new[]{
                typeof(CreateTimeslipCommand),
                typeof(UpdateTimeslipCommand),
                typeof(SubmitTimeslipCommand),
                typeof(RemoveTimeslipCommand)
            };

            // The type match is exact, so only these four command types show the "Saving"
            // indicator, not subclasses.
            this.OnReaction().Where(t => submissionActions.Contains(t.GetType())).Do(a =>
            {
                _publish(new ToggleIsLoading("Saving"));    
            }).Until(OnError).DisposedBy(onHide);

            // Failed results become an error action; successful ones record the matter, activity
            // and duration used, then raise the success action.
            _app.Timesheet.TimesheetSubscription.Where(s => s is TimeslipCommandResult).Subscribe(r =>
            {
                var result = (TimeslipCommandResult) r;
                if (!result.Success)
                {
                    _publish(new TimesheetErrorAction(result.Error));
                    return;
                }

                _publish(new UserActionRecorded { ActionInfo = new UserActionInfo { MatterJson = SelectedMatter.ToJson(), ActivityJson = SelectedActivity.ToJson(), Duration = _current.TimeWorked, Action = ActionType.Timeslip } });

                _publish(new TimesheetSuccessAction(null));
            }).DisposedBy(onHide);
        }

        /// <summary>
        /// Builds the event from the inside out, so the user sees the submit confirmation first,
        /// then the not-today question, then the default-time warning, and only then is the command
        /// published.
        /// </summary>
        private IEvent VerifySubmissionAndCreateTimeslipEvent(bool shouldSubmit = false)
        {
            var current = PopulateAndGetCurrentTimeslip();
            var isNotToday = _app.Settings.WarnIfNotToday && current.ItemDate.Date != DateTime.Today;
            var needsCommentAndHasNotUpdatedTime = _app.Settings.ShowWarningOnDefaultTime && !HasChangedDuration;

            // With draft submission there is no submit confirmation, but the command still
            // receives shouldSubmit as given.
            var shouldSubmitTimeslip = _app.Settings.SubmissionType != SubmissionType.Draft && shouldSubmit;

            // A new slip is created; one with an existing id is updated.
            var request = !ExistingTimeslip ? (IEvent)new CreateTimeslipCommand(current, shouldSubmit) : new UpdateTimeslipCommand(current, shouldSubmit);
            var confirmedIfHasntUpdatedTime = !needsCommentAndHasNotUpdatedTime ? request : new UserQuestion("You have currently not updated your time for this timeslip, Are you sure you wish to continue?", request, null, "Confirm");
            var isConfirmedNotTodayRequest = !isNotToday ? confirmedIfHasntUpdatedTime : new UserQuestion("Your current Timeslip is not for today, are you sure you wish to continue?", confirmedIfHasntUpdatedTime, null, "Confirm");
            var shouldConfirmSubmitRequest = !shouldSubmitTimeslip ? isConfirmedNotTodayRequest : new UserQuestion(AppResources.ConfirmSubmissionMessage, isConfirmedNotTodayRequest, null, "Confirm");

            return shouldConfirmSubmitRequest;
        }

        /// <summary>
        /// Rounds time up to whole units and back, e.g. 10 units per hour and 14 minutes gives
        /// ceil(2.33) = 3 units, stored as 18 minutes. UnitsPerHour must be non-zero: zero gives
        /// NaN hours, which TimeSpan.FromHours rejects.
        /// </summary>
        public TimeslipSummary PopulateAndGetCurrentTimeslip(TimeSpan? WithTime = null)
        {
            var unitsPerHour = _app.Settings.UnitsPerHour;
            TimeSpan timeWorked;

            Units = (int)Math.Ceiling(unitsPerHour * (WithTime ?? TimeWorked).TotalHours);

            timeWorked = TimeSpan.FromHours(((int)Units / (double)_app.Settings.UnitsPerHour));

            _current.ItemDate = ItemDate.Date;
            _current.TimeWorked = timeWorked;
            // Start and end times are kept only when the settings use them.
            _current.StartTime = UseStartEndTime ? StartTime : null;
            _current.EndTime = UseStartEndTime ? EndTime : null;
            _current.Note = Notes;

            // A selected charge level with an id other than -1 wins; otherwise a non-zero custom
            // rate clears the level. If neither holds, both stored values stay as they were.
            if ((SelectedChargeRate?.Id ?? -1) != -1)
            {
                // A rate kept from another charge level or a custom pick no longer applies.
                if (_current.ChargeLevelID != SelectedChargeRate.Id) _current.ChargeRate = null;
                _current.ChargeLevelID = SelectedChargeRate?.Id;
            }
            else if (ChargeRateValue != 0M)
            {
                _current.ChargeLevelID = null;
                _current.ChargeRate = ChargeRateValue;
            }

            _current.Units = Units;

            if (!_current.Units.HasValue)
            {
                _current.CalculateUnits(_app.Settings.MinutesInUnit());
            }

            // A matter with Id -1 is not associated, so any matter already on _current stays.
            if (SelectedMatter != null && SelectedMatter.Id != -1)
            {
                _current.AssociateMatter(SelectedMatter);
            }

            if (SelectedActivity != null)
            {
			    _current.AssociateActivity(SelectedActivity);
            }

            // The same _current instance is returned, so the caller and the page share these
            // changes.
            return _current;
        }

		public override void SetTimeslipDuration(TimeSpan duration, bool updateDates = false)
		{
            // Rounds up to a whole minute, e.g. 90 seconds becomes 2 minutes.
            var duration_ceil = TimeSpan.FromSeconds(Math.Ceiling(duration.TotalSeconds / 60) * 60);
            TimeWorked = duration_ceil;
			EndTime = StartTime?.Add(TimeWorked);
			if (UseStartEndTime && EndTime == null)
			{
				EndTime = DateTime.Now.TimeOfDay;
				// Subtracts the unrounded duration, so the start can differ from EndTime minus
				// TimeWorked by under a minute.
				StartTime = EndTime.Value.Subtract(duration);
			}
			if (updateDates && IsCreateMode)
			{
                StartDate = EndDate - TimeWorked;
				StartTime = StartDate.TimeOfDay;
				EndTime = EndDate.TimeOfDay;
            }
            // Never starts before BoundDate; the end moves with it to keep the same length.
            if (StartDate < BoundDate)
            {
                StartDate = BoundDate;
				StartTime = StartDate.TimeOfDay;
				EndDate = StartDate.Add(TimeWorked);
				EndTime = EndDate.TimeOfDay;
            }
			// A slip that crosses midnight, or any slip without start and end times, is moved to
			// midnight of the end day, e.g. 23:30 to 00:30 becomes 00:00 to 01:00.
			if (StartDate.Date < EndDate.Date || !UseStartEndTime)
			{
				StartDate = EndDate.Date;
				StartTime = StartDate.TimeOfDay;
				EndDate = StartDate.Add(TimeWorked);
				EndTime = EndDate.TimeOfDay;
			}
            // A negative start is moved to midnight, and the end moves with it so the length is
            // kept.
            if (StartTime < TimeSpan.Zero)
            {
                var delta_t = EndTime - StartTime;
                StartTime = TimeSpan.Zero;
				EndTime = TimeSpan.Zero + delta_t;
            }
        }

		private void PopulateVmWith(TimeslipSummary timesheet)
		{
            // Reconciles the current times first, capping the end at 24:00, e.g. a 23:00 start
            // with 2 hours becomes 22:00 to 24:00.
            if (EndTime - StartTime != TimeWorked)
            {
                if (StartTime + TimeWorked <= TimeSpan.FromDays(1))
                {
                    EndTime = StartTime + TimeWorked;
                }
                else
                {
                    EndTime = TimeSpan.FromDays(1);
                    StartTime = EndTime - TimeWorked;
                }
            }

            _current = timesheet;
            ItemDate = timesheet.ItemDate;
            Units = timesheet.Units;
            SetTimeslipDuration(timesheet.TimeWorked);
            // Stored start and end times, when present, replace the computed ones.
            StartTime = (timesheet.StartTime != null) ? timesheet.StartTime : StartTime;
            EndTime = (timesheet.EndTime != null) ? timesheet.EndTime : EndTime;
            IsSubmitted = timesheet.IsSynced;
            SelectedChargeRate = new ChargeRate { Description = timesheet.ChargeLevelDescription, Id = timesheet.ChargeLevelID };
            // The amount has no decimal places, and a missing amount shows as the currency symbol
            // followed by 0.
            Amount = timesheet.Amount != null ? $"{AppConst.CurrencySymbol}{timesheet.Amount?.ToString("N0")}" : $"{AppConst.CurrencySymbol}0";
            Error = timesheet.SyncErrorDescription;
            HasError = timesheet.SyncErrorID != null;
            // Notes from Cfg take priority over the stored note.
            if (Notes == null) Notes = timesheet.Note;
            if (!IsCreateMode) StartDate = timesheet.ItemDate.Add(timesheet.StartTime ?? TimeSpan.Zero);
            // A blank stored description keeps the activity that Configure already set.
            if (!timesheet.ActivityDescription.IsNullOrWhitespace())
            {
                SelectedActivity = new TimesheetActivity
                {
                    Id = timesheet.ActivityID.GetValueOrDefault(),
                    StringValue = timesheet.ActivityDescription
                };
            }

            // A missing matter id or -1 keeps the matter from Cfg.
            if (timesheet.MatterID != null && timesheet.MatterID != -1)
            {
                SelectedMatter = new MatterSummary()
                {
                    Id = (int) timesheet.MatterID,
                    FileNumber = timesheet.FileNumber,
                    MatterType = timesheet.MatterType,
                    MatterCategory = timesheet.MatterCategory,
                    Client = timesheet.Client
                };
                SelectedMatter.Title = timesheet.Title;
            }
        }

        private void SetTimesheetDefaults()
        {
            // The settings default fills only an empty matter selection.
            if (_app.Settings.DefaultMatter != null && SelectedMatter == null)
            {
                SelectedMatter = _app.Settings.DefaultMatter;
            }
        }

        private void UpdateDuration()
        {
            PopulateAndGetCurrentTimeslip();
            // Units are recalculated from _current after the fields have been written back; zero
            // units shows a prompt instead of a time.
            _current.CalculateUnits(_app.Settings.MinutesInUnit());
            Units = _current.Units;
            if (Units == 0)
            {
                TimeOrUnitsDisplay = "Enter Time";
            }
            else
            {
                TimeOrUnitsDisplay = MinutesToString.ConvertTotalMinsToString(TimeWorked.TotalMinutes, "standard");
            }
        }

        private void UpdateUnits()
        {
            PopulateAndGetCurrentTimeslip();
            // Same as UpdateDuration, but the text shows units.
            _current.CalculateUnits(_app.Settings.MinutesInUnit());
            Units = _current.Units;
            if (Units == 0)
            {
                TimeOrUnitsDisplay = "Enter Units";
            }
            else
            {
                TimeOrUnitsDisplay = MinutesToString.ConvertUnitsToString(TimeWorked, _app.Settings.MinutesInUnit());
            }
        }
    }
}
