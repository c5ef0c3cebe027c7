/*
 * Runs a stopwatch for one matter and activity and turns the recorded time into a new timeslip.
 * Configure copies the date, matter and activity from a Cfg and creates the stopwatch, so it must
 * run before Show. Show listens for the StartStopTimer and ResetTimer actions that its commands
 * publish, and a 10 ms ticker keeps TimeElapsed current while the stopwatch runs. Save stops
 * everything and pushes a timeslip page in create mode with the elapsed time. Everything Show sets
 * up is released through the disposable it returns.
 */
using System;
using System.Diagnostics;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;

using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.BelvoVio.Domain;
using MelnoMex;

using BelvoVio.Common;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;


namespace BelvoVio.Features.Timesheet.Timeslip
{
	public class TimerActivityPageModel : RxnViewModel, IViewModelWithCfg<TimerActivityPageModel.Cfg>
	{
		private DateTime _CurrentDate;
		public DateTime CurrentDate
		{
			get => _CurrentDate;
			private set
			{
				if (DateTime.Equals(_CurrentDate, value)) return;
				_CurrentDate = value;
				OnPropertyChanged(nameof(CurrentDate));
			}
		}

		private MatterSummary _CurrentMatter;
		public MatterSummary CurrentMatter
		{
			get => _CurrentMatter;
			set
			{
				if (Equals(_CurrentMatter, value)) return;
				_CurrentMatter = value;
				OnPropertyChanged(nameof(CurrentMatter));
			}
		}

		private ActivityInfo _CurrentActivity;
		public ActivityInfo CurrentActivity
		{
			get => _CurrentActivity;
			set
			{
				if (Equals(_CurrentActivity, value)) return;
				_CurrentActivity = value;
				OnPropertyChanged(nameof(CurrentActivity));
			}
		}

		private string _TimeElapsed;
		public string TimeElapsed
		{
			get => _TimeElapsed;
			set
			{
				if (string.Equals(_TimeElapsed, value, StringComparison.Ordinal)) return;
				_TimeElapsed = value;
				OnPropertyChanged(nameof(TimeElapsed));
			}
		}

		private Stopwatch _Timer;
		public Stopwatch Timer
		{
			get => _Timer;
			private set
			{
				if (Equals(_Timer, value)) return;
				_Timer = value;
				OnPropertyChanged(nameof(Timer));
			}
		}

		private string _StartStopTitle;
		public string StartStopTitle
		{
			get => _StartStopTitle;
			set
			{
				if (string.Equals(_StartStopTitle, value, StringComparison.Ordinal)) return;
				_StartStopTitle = value;
				OnPropertyChanged(nameof(StartStopTitle));
			}
		}

		private ICommand _StartStopCommand;
		public ICommand StartStopCommand
		{
			get => _StartStopCommand;
			private set
			{
				if (Equals(_StartStopCommand, value)) return;
				_StartStopCommand = value;
				OnPropertyChanged(nameof(StartStopCommand));
			}
		}

		private ICommand _ResetCommand;
		public ICommand ResetCommand
		{
			get => _ResetCommand;
			private set
			{
				if (Equals(_ResetCommand, value)) return;
				_ResetCommand = value;
				OnPropertyChanged(nameof(ResetCommand));
			}
		}

		private ICommand _SaveCommand;
		public ICommand SaveCommand
		{
			get => _SaveCommand;
			private set
			{
				if (Equals(_SaveCommand, value)) return;
				_SaveCommand = value;
				OnPropertyChanged(nameof(SaveCommand));
			}
		}


		public TimerActivityPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav) { }


		public void Configure(Cfg cfg)
		{
			CurrentDate = cfg.CurrentDate;
			CurrentMatter = cfg.CurrentMatter;
			CurrentActivity = cfg.CurrentActivity;

			// Each Configure starts from a new, stopped stopwatch, so TimeElapsed begins as
			// 00:00:00.00.
			Timer = new Stopwatch();
			TimeElapsed = Timer.Elapsed.ToString(@"hh\:mm\:ss\.ff");
			StartStopTitle = "Start";
		}

		public override IDisposable Show()
		{
			var disposesOnHide = new CompositeDisposable();

			// Holds whichever ticker is current, and the handlers below reassign it. The
			// Disposable.Create closure reads this variable when the page hides, so hiding
			// disposes the latest ticker rather than the first one.
			IDisposable uiUpdateThread = null;
			// If the page is shown again while the stopwatch is still running, the ticker restarts
			// so the display keeps moving.
			if (Timer.IsRunning)
			{
				uiUpdateThread = UpdateUiWithElapsedTime(Timer);
			}
			disposesOnHide.Add(Disposable.Create(() => uiUpdateThread?.Dispose()));

			this.OnReactionTo<StartStopTimer>()
				.Do(next =>
				{
					if (Timer.IsRunning)
					{
						Timer.Stop();
						StartStopTitle = TimeElapsed == "00:00:00" ? "Start" : "Resume";

						if (uiUpdateThread != null)
						{
							uiUpdateThread.Dispose();
						}
					}
					else
					{
						Timer.Start();
						StartStopTitle = "Stop";

						uiUpdateThread = UpdateUiWithElapsedTime(Timer);
					}
				})
				.Until(this.OnError)
				.DisposedBy(disposesOnHide);

			this.OnReactionTo<ResetTimer>()
				.Do(_ =>
				{
					// Stopwatch.Reset stops the stopwatch and sets it to zero. The ticker is then
					// rebuilt and disposed at once, so no ticker keeps running after a reset.
					Timer.Reset();
					StartStopTitle = "Start";
					uiUpdateThread?.Dispose();
					uiUpdateThread = UpdateUiWithElapsedTime(Timer);
					uiUpdateThread.Dispose();
				})
				.Until(this.OnError)
				.DisposedBy(disposesOnHide);

			StartStopCommand = _publish.OnExecute(new StartStopTimer());
			ResetCommand = _publish.OnExecute(new ResetTimer());

			// Decides whether Save can run: each StartStopTimer yields true, each ResetTimer
			// yields false, and the value is false before any action.
			var canSaveRecording = this
				.OnReactionTo<StartStopTimer>()
				.Select(_ => true)
				.Merge(this.OnReactionTo<ResetTimer>().Select(_ => false))
				.StartWith(false)
				.ObserveOn(RxRvApp.UIScheduler);

			// The stopwatch and ticker stop first, so the TimeWorked passed on is final. The
			// matter stays editable only when none was configured, and the note falls back to the
			// activity name when Notes is null.
			SaveCommand = _publish.OnExecute(_ =>
			{
				Timer.Stop();

				if (uiUpdateThread != null)
				{
					uiUpdateThread.Dispose();
				}

				return _nav.Push<TimeslipPage, TimeslipSimplePageModel, TimeslipSimplePageModel.SimpleCfg>(new TimeslipSimplePageModel.SimpleCfg
				{
					CanEditActivity = true,
					Activities = CurrentActivity.Activities,
					RequireNotes = true,
					CanEditMatter = CurrentMatter == null,
					IsCreateMode = true,
					Timeslip = new GraphQL.Client.Query.Result.TimeslipSummary
						{
							ItemDate = CurrentDate,
							TimeWorked = Timer.Elapsed,
							Note = CurrentActivity.Notes ?? CurrentActivity.Activity
						}
						.AssociateActivity(new GraphQL.Client.Models.Timesheet.TimesheetActivity { StringValue = CurrentActivity.Activity })
						.AssociateMatter(CurrentMatter)
				});
			}, canSaveRecording);

			return disposesOnHide;
		}

		private IDisposable UpdateUiWithElapsedTime(Stopwatch timer)
		{
			// A timer whose start is now fires at once and then every 10 ms. Each tick writes the
			// stopwatch's time as hh:mm:ss.ff, so 65.42 s shows as 00:01:05.42.
			return Observable
				.Timer(DateTimeOffset.Now, TimeSpan.FromMilliseconds(10))
				.UpdateUIWith(_ => TimeElapsed = Timer.Elapsed.ToString(@"hh\:mm\:ss\.ff"))
				.FinallyR(() => TimeElapsed = Timer.Elapsed.ToString(@"hh\:mm\:ss\.ff"))
				.Until(this.OnError);
		}


		/// <summary>
		/// Marker actions that carry no data; the commands publish them and the handlers in Show
		/// react to them.
		/// </summary>
		public class StartStopTimer : IAction, IUserAction { }
		public class ResetTimer : IAction, IUserAction { }

		/// <summary>
		/// Input for Configure. CurrentMatter may be null, which leaves the matter editable on the
		/// saved timeslip. CurrentActivity must be set, because Save reads it.
		/// </summary>
		public class Cfg : PropertiesBasedCfg
		{
			public DateTime CurrentDate { get; set; }
			public MatterSummary CurrentMatter { get; set; }
			public ActivityInfo CurrentActivity { get; set; }
		}
	}
}
