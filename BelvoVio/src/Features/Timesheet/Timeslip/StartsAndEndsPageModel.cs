/*
 * Lets the user choose a start and end time for a timeslip, keeps the two in step, and hands back
 * the chosen range when done. Configure must run first to seed the dates, interval and timer mode
 * from a Cfg. Show then builds DoneCommand and wires two reactions: moving StartDate shifts
 * EndDate to keep the Interval, while moving EndDate recomputes Interval, pulling StartDate back
 * if the end would fall before it. DoneCommand yields ValidatePage's error event when there is
 * one, otherwise a StartsAndEndSelected built from the current dates. TimeslipCalculator converts
 * between a worked duration and billing units.
 */
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    public class StartsAndEndsPageModel : OutputViewModel, IViewModelWithCfg<StartsAndEndsPageModel.Cfg>
    {
        private DateTime _startDate;
        private DateTime _endDate;
        /// <summary>
        /// Length kept between StartDate and EndDate; a StartDate change moves EndDate by this
        /// amount.
        /// </summary>
        private TimeSpan _interval;
        private string _duration;
        private TimeslipCalculator _timeslipCalculator;
        private bool _timerMode;
        private ICommand _doneCommand;

        public DateTime StartDate
        {
            get => _startDate;
            set
            {
                if (DateTime.Equals(_startDate, value))
                    return;
                _startDate = value;
                OnPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime EndDate
        {
            get => _endDate;
            set
            {
                if (DateTime.Equals(_endDate, value))
                    return;
                _endDate = value;
                OnPropertyChanged(nameof(EndDate));
            }
        }

        public TimeSpan Interval
        {
            get => _interval;
            set
            {
                if (TimeSpan.Equals(_interval, value))
                    return;
                _interval = value;
                OnPropertyChanged(nameof(Interval));
            }
        }

        public string Duration
        {
            get => _duration;
            set
            {
                if (string.Equals(_duration, value, StringComparison.Ordinal))
                    return;
                _duration = value;
                OnPropertyChanged(nameof(Duration));
            }
        }

        /// <summary>
        /// Private property shaped like a field; it raises change notification under its own name.
        /// </summary>
        TimeslipCalculator _calculator
        {
            get => _timeslipCalculator;
            set
            {
                if (Equals(_timeslipCalculator, value))
                    return;
                _timeslipCalculator = value;
                OnPropertyChanged(nameof(_calculator));
            }
        }

        public bool TimerMode
        {
            get => _timerMode;
            private set
            {
                if (_timerMode == value)
                    return;
                _timerMode = value;
                OnPropertyChanged(nameof(TimerMode));
            }
        }

        public ICommand DoneCommand
        {
            get => _doneCommand;
            private set
            {
                if (Equals(_doneCommand, value))
                    return;
                _doneCommand = value;
                OnPropertyChanged(nameof(DoneCommand));
            }
        }

        public StartsAndEndsPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
        }

        /// <summary>
        /// StartDate and EndDate are set before Interval because Interval is derived from them,
        /// e.g. 09:00 to 17:30 gives 8:30. The calculator takes only the calendar date of the start
        /// time.
        /// </summary>
        public void Configure(Cfg cfg)
        {
            _calculator = new TimeslipCalculator(cfg.StartTime.Date);
            StartDate = cfg.StartTime;
            EndDate = cfg.EndTime;
            TimerMode = cfg.TimerMode;
            Interval = EndDate - StartDate;
        }

        public override IDisposable Show()
        {
            DoneCommand = _publish.OnExecute(a => ValidatePage() ?? new StartsAndEndSelected
            {
                Date = StartDate.Date,
                EndDate = EndDate,
                StartTime = StartDate.TimeOfDay,
                EndTime = EndDate.TimeOfDay,
            });
            // Example: with Interval of 1 hour, moving StartDate to 10:00 sets EndDate to 11:00.
            // The EndDate reaction then recomputes the same Interval, and the equality check in
            // its setter raises no further change.
            this.OnReaction(false, RxRvApp.UIScheduler, p => p.StartDate).Do(_ =>
            {
                EndDate = StartDate.Add(Interval);
            }).Until();

            // An end moved before the start drags the start to it, so Interval is never left
            // negative by this reaction.
            this.OnReaction(false, RxRvApp.UIScheduler, p => p.EndDate).Do(_ =>
            {
                if (EndDate < StartDate)
                    StartDate = EndDate;
                Interval = EndDate - StartDate;
            }).Until();

            // The reaction subscriptions go to Until() rather than to the returned disposable.
            return Disposable.Empty;
        }

        /// <summary>
        /// Returns null when the page is valid, otherwise the error event to raise in place of the
        /// selection. Timer mode skips both checks.
        /// </summary>
        IEvent ValidatePage()
        {
            if (TimerMode)
                return null;

            var duration = EndDate - StartDate;
            // Exactly 24 hours passes; anything longer fails.
            if (duration > TimeSpan.FromHours(24))
                return new UserError(AppResources.Timesheets_IntervalLengthValidation, "BelvoVio");
            // Catches zero and sub-minute ranges, e.g. 30 seconds is 0.5 minutes; a negative range
            // also lands here.
            if (duration.TotalMinutes < 1)
                return new UserError(AppResources.ZeroTimeErrorMessage, null);
            return null;
        }

        public class Cfg : PropertiesBasedCfg
        {
            public DateTime StartTime { get; set; }
            public DateTime EndTime { get; set; }
            public int UnitsPerHour { get; set; }
            public bool TimerMode { get; set; }

            public Cfg()
            {
                // Timer mode is off unless the caller sets it.
                TimerMode = false;
            }
        }

        public class TimeslipCalculator
        {
            public TimeSpan TimeWorked { get; private set; }
            public DateTime ItemDate { get; private set; }
            public DateTime StartTime { get; private set; }
            public DateTime EndTime { get; private set; }
            public double Units { get; private set; }

            public TimeslipCalculator(DateTime? itemDate = null)
            {
                // Only the date part is kept; with no argument the item date is today.
                this.ItemDate = (itemDate ?? DateTime.Now).Date;
            }

            /// <summary>
            /// Works backwards from a known end; Units keeps the given total. A zero unitsPerHour
            /// makes the division non-finite, which TimeSpan.FromHours rejects by throwing.
            /// </summary>
            public void CalculateFromUnitsEnd(double totalUnits, double unitsPerHour, DateTime endTime)
            {
                this.Units = totalUnits;
                // totalUnits divided by unitsPerHour is passed as hours. For example, 4 units at
                // 4 per hour gives a TimeWorked of 1 hour.
                this.TimeWorked = TimeSpan.FromHours(totalUnits / unitsPerHour);
                this.EndTime = endTime;
                this.StartTime = endTime.Subtract(TimeWorked);
            }

            /// <summary>
            /// Works forwards from a known start, e.g. 09:00 with 6 units at 4 per hour is 1.5
            /// hours, ending at 10:30.
            /// </summary>
            public void CalculateFromUnitsStart(DateTime startTime, double totalUnits, double unitsPerHour)
            {
                this.Units = unitsPerHour;
                this.TimeWorked = TimeSpan.FromHours(totalUnits / unitsPerHour);
                this.Units = totalUnits;
                this.EndTime = startTime.Add(TimeWorked);
                this.StartTime = startTime;
            }

            /// <summary>
            /// The ceiling bills any part unit in full, e.g. 61 minutes at 4 per hour is about
            /// 4.07, giving 5. ItemDate is left as constructed.
            /// </summary>
            public void CalculateFromStart(DateTime startTime, TimeSpan timeWorked, double unitsPerHour)
            {
                this.TimeWorked = timeWorked;
                // Units are rounded up to a whole number. For example, 90 minutes at 4 units per
                // hour gives 90 * (4/60) = 6.
                this.Units = (int)Math.Ceiling(timeWorked.TotalMinutes * (unitsPerHour / 60));
                this.StartTime = startTime;
                this.EndTime = startTime.Add(timeWorked);
            }


            /// <summary>
            /// ItemDate follows the computed start, so a slip ending at 01:00 after 2 hours starts
            /// at 23:00 and is dated the previous day.
            /// </summary>
            public void CalculateFromEnd(DateTime endTime, TimeSpan timeWorked, double unitsPerHour)
            {
                this.TimeWorked = timeWorked;
                this.StartTime = endTime.Subtract(timeWorked);
                this.EndTime = endTime;
                this.ItemDate = this.StartTime.Date;
                this.Units = (int)Math.Ceiling(timeWorked.TotalMinutes * (unitsPerHour / 60));
            }
        }

        /// <summary>
        /// Date and StartTime split StartDate into day and time of day; EndDate is kept whole so a
        /// range crossing midnight still carries its end day.
        /// </summary>
        public class StartsAndEndSelected : IUserAction
        {
            public DateTime Date { get; set; }
            public DateTime EndDate { get; set; }
            public TimeSpan StartTime { get; set; }
            public TimeSpan EndTime { get; set; }
        }
    }
}
