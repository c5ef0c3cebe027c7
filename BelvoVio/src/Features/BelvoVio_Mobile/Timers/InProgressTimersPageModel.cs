/*
 * Drives the in-progress timers list. It loads every stored InProgressTimer from the local
 * database, adds the time running ones have accrued, and exposes them both flat and grouped by
 * timeslip date. The list is reloaded on Wake, on each Show, every ten seconds while shown, and
 * when the local database reports an InProgressTimer change. Show also builds the commands:
 * creating or selecting a timer pushes TimerPageModel, while start/stop publishes a
 * StartStopTimerAction that this same model handles by toggling the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Reactive;
using System.Reactive.Linq;
using Newtonsoft.Json;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Controls.Grouping;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Query.Result;
using BelvoVio.Controls;
using MelnoMex.Interfaces.Client.Events;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.BelvoVio_Mobile.Timers
{
    public class InProgressTimersPageModel : RxnViewModel
    {
        private ICommand _createTimeslipCommand;
        private ICommand _timerSelectedCommand;
        private ICommand _startStopTimerCommand;
        private List<TimerCellModel> _timers;
        private List<Grouping<DateTime, TimerCellModel>> _timersGrouped;
        private bool _noTimers;

        public ICommand CreateTimeslipCommand
        {
            get
            {
                return _createTimeslipCommand;
            }
            private set
            {
                if (Equals(_createTimeslipCommand, value))
                    return;

                _createTimeslipCommand = value;
                OnPropertyChanged(nameof(CreateTimeslipCommand));
            }
        }
        public ICommand TimerSelectedCommand
        {
            get
            {
                return _timerSelectedCommand;
            }
            private set
            {
                if (Equals(_timerSelectedCommand, value))
                    return;

                _timerSelectedCommand = value;
                OnPropertyChanged(nameof(TimerSelectedCommand));
            }
        }
        public ICommand StartStopTimerCommand
        {
            get
            {
                return _startStopTimerCommand;
            }
            private set
            {
                if (Equals(_startStopTimerCommand, value))
                    return;

                _startStopTimerCommand = value;
                OnPropertyChanged(nameof(StartStopTimerCommand));
            }
        }
        public List<TimerCellModel> Timers
        {
            get
            {
                return _timers;
            }
            set
            {
                if (Equals(Timers, value))
                    return;

                _timers = value;
                OnPropertyChanged(nameof(Timers));
            }
        }
        public List<Grouping<DateTime, TimerCellModel>> TimersGrouped
        {
            get
            {
                return _timersGrouped;
            }
            set
            {
                if (Equals(TimersGrouped, value))
                    return;

                _timersGrouped = value;
                OnPropertyChanged(nameof(TimersGrouped));
            }
        }
        public bool NoTimers
        {
            get
            {
                return _noTimers;
            }
            set
            {
                if (_noTimers == value)
                    return;

                _noTimers = value;
                OnPropertyChanged(nameof(NoTimers));
            }
        }

        public InProgressTimersPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "Timers";
        }

        public override void Wake()
        {
            UpdateTimers();
            base.Wake();
        }
        
        /// <summary>
        /// The returned CompositeDisposable owns the database subscription and the start/stop
        /// reaction, and disposing it also ends the ten-second refresh. Commands are rebuilt on
        /// every call, and their setters notify the view only when the instance differs.
        /// </summary>
        public override IDisposable Show()
        {
            var disposables = new System.Reactive.Disposables.CompositeDisposable();

            //Lets update the UI every ten seconds to reflect the new 'timeing up' on actively running timers
            RxRvApp.UIScheduler.Run(() => Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(10), () =>
            {
                // Returning false tells Device.StartTimer to stop repeating, so the refresh ends
                // on the first tick after the disposable is disposed.
                if (disposables.IsDisposed) return false;
                UpdateTimers();
                return true;
            })).Wait();

            // The timer's first tick comes only after ten seconds, so the list is loaded once here
            // straight away.
            UpdateTimers();

            // Only stream entries equal to the InProgressTimer type trigger a reload, and it runs
            // on the UI thread.
            LocalDb.Stream.Where(s=>s == typeof(InProgressTimer)).UpdateUIWith(s => {
                UpdateTimers();
                }).Until(OnError).DisposedBy(disposables);

            // Logs a Start Timeslip analytics event tagged with the user's tenant, then pushes
            // TimerPageModel without setting TimerInProgress.
            CreateTimeslipCommand = _publish.OnExecute((object a) => {
                var eventName = "Start Timeslip";
                var eventProperties = new Dictionary<string, string>()
                {
                    { "Type", "Timer" },
                    { "Custom", "False" },
                    { "Tenant" , this._app.User.TenantId }
                };
                Analytics.TrackEvent(eventName, eventProperties);
                return _nav.Push<TimerPageModel, TimerPageModel.Cfg>(new TimerPageModel.Cfg() { ShouldToastValidationWarning = false });
             });

            // Passes the tapped cell's timer, or null when the argument is not a TimerCellModel.
            TimerSelectedCommand = _publish.OnExecute((selected) => {
                var timerSelected = selected as TimerCellModel;

                return _nav.Push<TimerPageModel, TimerPageModel.Cfg>(new TimerPageModel.Cfg() { TimerInProgress = timerSelected?.Timer, ShouldToastValidationWarning = false });
            });

            // Only publishes the action; the toggle itself happens in the reaction below.
            StartStopTimerCommand = _publish.OnExecute((selected) => {
                var timerSelected = selected as TimerCellModel;
                return new StartStopTimerAction() { Timer = timerSelected?.Timer, };
            });
            
            //This subscription manages starting or stopping the timer
            this.OnReactionTo<StartStopTimerAction>().Do(s => {
                // A running timer is stopped and a stopped one started.
                if (s.Timer.IsRunning) s.Timer.Stop(); else s.Timer.Start();
            }).Until(OnError).DisposedBy(disposables);
            
            return disposables;
        }

        /// <summary>
        /// Rebuilds both lists from scratch. Cells are added after Timers is assigned, so its
        /// change notification fires before the list is filled.
        /// </summary>
        public void UpdateTimers()
        {
            Timers = new List<TimerCellModel>();
            // A placeholder cell with an empty timeslip string always heads the list, ahead of the
            // stored timers.
            var working = new InProgressTimer() { TimeslipString = "" };
            Timers.Add(new TimerCellModel() { Timer = working });

            var items = LocalDb.SelectAll<InProgressTimer>().ToList();

            foreach (var i in items)
	        {
                if (i.IsRunning)
                {
                    // Adds the time since LastOpened to each running timer as loaded, so the shown
                    // total includes the current run. For example, a timer last opened at 09:00
                    // and read at 09:25 gains 25 minutes.
                    i.AddDuration(DateTime.Now - i.LastOpened);
                }
	        }

            Timers.AddRange(items.Select(t => new TimerCellModel() { Timer = t }));

            // Clearing first means bound views get two notifications, null and then the new
            // groups.
            TimersGrouped = null;

            //Group timeslips by date
            TimersGrouped = Timers.OrderByDescending(t => t.Timeslip?.ItemDate ?? DateTime.Now)
                            .GroupBy(t => t.Timeslip?.ItemDate.Date ?? DateTime.Now.Date)
                            .Select(t => new Grouping<DateTime, TimerCellModel>(t.Key, t))
                            .ToList();

            NoTimers = Timers.Count == 0;
        }

        /// <summary>
        /// Published by StartStopTimerCommand and consumed by the reaction in Show. Timer is null
        /// when the command argument was not a TimerCellModel.
        /// </summary>
        public class StartStopTimerAction : IAction
        {
            public InProgressTimer Timer { get; set; }
        }
        
    }
}
