/*
 * A settings page model that holds a default time period as two linked texts, a duration string
 * and a count of units, where one unit is MinutesPerUnit minutes. Configure seeds both texts and
 * snapshots them as InitialDuration and InitialUnits, with TimeCaptureMode choosing which text is
 * derived from the other. Show builds commands that rewrite Units from an edited Duration and
 * Duration from edited Units, and it reformats Duration when that field loses focus. Hide parses
 * the final texts and publishes a DefaultTimePeriodChanged event only when either text differs
 * from its snapshot. The conversions multiply or divide by MinutesPerUnit, so Configure needs to
 * have set it before the commands run.
 */
using System;
using System.Reactive.Linq;
using System.Windows.Input;

using MelnoMex.Common.Client.Reactions.Commanding;

using BelvoVio.Helpers;

using MelnoMex.Interfaces.Client.Events;

using BelvoVio.Common;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using MelnoMex.Common.Client.Reactive;

namespace BelvoVio.Features.Settings
{
    public class DefaultTimePeriodPageModel : OutputViewModel, IViewModelWithCfg<DefaultTimePeriodPageModel.Cfg>
    {
        /// <summary>
        /// Carries the starting values: the time as minutes, the same time as units, the unit size,
        /// and the capture mode that decides which of the two is authoritative.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public int InitialDurationMins { get; set; }
            public int InitialDurationUnits { get; set; }
            public int MinutesPerUnit { get; set; }
            public TimeMode TimeCaptureMode { get; set; }
        }

        /// <summary>
        /// Each setter here returns early on an equal value, so no change notification fires, and
        /// feedback between the linked commands stops once the texts settle.
        /// </summary>
        string _units;
        public string Units
        {
            get => _units;
            set
            {
                if (string.Equals(_units, value))
                {
                    return;
                }

                _units = value;
                OnPropertyChanged(nameof(Units));
            }
        }

        string _duration;

        public string Duration
        {
            get => _duration;
            set
            {
                if (string.Equals(_duration, value))
                {
                    return;
                }

                _duration = value;
                OnPropertyChanged(nameof(Duration));
            }
        }

        int _minutesPerUnit;
        public int MinutesPerUnit
        {
            get => _minutesPerUnit;
            set
            {
                if (_minutesPerUnit == value)
                {
                    return;
                }

                _minutesPerUnit = value;
                OnPropertyChanged(nameof(MinutesPerUnit));
            }
        }

        string _errorText;
        public string ErrorText
        {
            get => _errorText;
            private set
            {
                if (string.Equals(_errorText, value))
                {
                    return;
                }

                _errorText = value;
                OnPropertyChanged(nameof(ErrorText));
            }
        }

        /// <summary>
        /// InitialDuration and InitialUnits are written only by Configure; Hide compares them
        /// against the live texts to decide whether to publish.
        /// </summary>
        string _initialDuration;
        public string InitialDuration
        {
            get => _initialDuration;
            set
            {
                if (string.Equals(_initialDuration, value))
                {
                    return;
                }

                _initialDuration = value;
                OnPropertyChanged(nameof(InitialDuration));
            }
        }

        string _initialUnits;
        public string InitialUnits
        {
            get => _initialUnits;
            set
            {
                if (string.Equals(_initialUnits, value))
                {
                    return;
                }

                _initialUnits = value;
                OnPropertyChanged(nameof(InitialUnits));
            }
        }

        public void Configure(Cfg cfg)
        {
            MinutesPerUnit = cfg.MinutesPerUnit;

            // Integer division truncates the minutes to whole units before they are compared. For
            // example, with 600 minutes, 2 units and 15 minutes per unit: 600/15 = 40, and |2 -
            // 40| = 38 > 15, so the values count as differing. A zero MinutesPerUnit makes this
            // division throw.
            var durationDiffers = Math.Abs(cfg.InitialDurationUnits - cfg.InitialDurationMins / MinutesPerUnit) > MinutesPerUnit;
            if (cfg.TimeCaptureMode == TimeMode.Duration)
            {
                Duration = TimeSpan.FromMinutes(cfg.InitialDurationMins).ToString(AppConst.TimeFormatString);
                InitialDuration = Duration;
                // Decimal division rounds up to whole units. For example, 100 minutes at 15 per
                // unit is 6.67, which becomes 7.
                Units = durationDiffers
                    ? ((int)Math.Ceiling(cfg.InitialDurationMins / (decimal)MinutesPerUnit)).ToString()
                    : cfg.InitialDurationUnits.ToString();

                InitialUnits = Units;
                return;
            }

            Units = cfg.InitialDurationUnits.ToString();
            InitialUnits = Units;
            // In this mode, Units is authoritative. When the values disagree, Duration is rebuilt
            // from units times unit size; otherwise it is the bare minute count, such as "90",
            // which VerifyDuration reads as minutes.
            Duration = durationDiffers ? TimeSpan.FromMinutes(cfg.InitialDurationUnits * MinutesPerUnit).ToString(AppConst.TimeFormatString) : cfg.InitialDurationMins.ToString();
            InitialDuration = Duration;
        }

        public DefaultTimePeriodPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "Default Time Period";
        }

        bool _durationHasFocus;
        public bool DurationHasFocus
        {
            get => _durationHasFocus;
            set
            {
                if (_durationHasFocus == value)
                {
                    return;
                }

                _durationHasFocus = value;
                OnPropertyChanged(nameof(DurationHasFocus));
            }
        }

        /// <summary>
        /// Published by Hide. Units has a private setter and is fixed at construction.
        /// </summary>
        public class DefaultTimePeriodChanged : IEvent
        {
            public TimeSpan Duration { get; set; }
            public int Units { get; private set; }

            public DefaultTimePeriodChanged(TimeSpan duration, int units)
            {
                Duration = duration;
                Units = units;
            }
        }

        ICommand _unitsChangedCommand;
        public ICommand UnitsChangedCommand
        {
            get => _unitsChangedCommand;
            private set
            {
                if (Equals(_unitsChangedCommand, value))
                {
                    return;
                }

                _unitsChangedCommand = value;
                OnPropertyChanged(nameof(UnitsChangedCommand));
            }
        }

        ICommand _durationChangedCommand;
        public ICommand DurationChangedCommand
        {
            get => _durationChangedCommand;
            private set
            {
                if (Equals(_durationChangedCommand, value))
                {
                    return;
                }

                _durationChangedCommand = value;
                OnPropertyChanged(nameof(DurationChangedCommand));
            }
        }

        ICommand _submitCommand;
        public ICommand SubmitCommand
        {
            get => _submitCommand;
            private set
            {
                if (Equals(_submitCommand, value))
                {
                    return;
                }

                _submitCommand = value;
                OnPropertyChanged(nameof(SubmitCommand));
            }
        }

        public override IDisposable Show()
        {
            // The second argument is the DurationHasFocus stream negated, so this command receives
            // the opposite flag to DurationChangedCommand, and it logs a warning on each focus
            // change.
            UnitsChangedCommand = RxnCommand.Create(units =>
            {
                OnVerbose("UnitsChanges {0}", units);
                // A failed parse leaves Duration untouched and sets ErrorText through VerifyUnits.
                ParseResult<int> valid = VerifyUnits(units.ToString());
                if (!valid.Success)
                {
                    return;
                }

                // For example, 4 units at 15 minutes per unit gives 60 minutes, formatted with
                // AppConst.TimeFormatString.
                int mins = valid.Result * MinutesPerUnit;
                Duration = TimeSpan.FromMinutes(mins).ToString(AppConst.TimeFormatString);

            }, this.OnReaction(m => m.DurationHasFocus).Do(dur =>
            {
                OnWarning("Units changed");
            }).Select(v => !v));

            DurationChangedCommand = RxnCommand.Create(duration =>
            {
                OnVerbose("DurationChanges {0}", duration);
                ParseResult<TimeSpan> valid = VerifyDuration(duration.ToString());
                if (!valid.Success)
                {
                    return;
                }

                // Partial units round up. For example, "1:10" is 70 minutes, which at 15 per unit
                // is 4.67, so Units becomes 5.
                var units = (int)Math.Ceiling((decimal)valid.Result.TotalMinutes / MinutesPerUnit);
                Units = units.ToString();

            }, this.OnReaction(m => m.DurationHasFocus).Do(dur =>
            {
                OnWarning("Duration changed");
            }));

            // The returned subscription reacts to each loss of focus on the duration field. It
            // re-parses the typed text and rewrites it in the standard format, so "90" becomes the
            // formatted form of one hour thirty.
            return this.OnReaction(m => m.DurationHasFocus).Where(v => !v).Do(_ =>
            {
                ParseResult<TimeSpan> valid = VerifyDuration(Duration);
                if (!valid.Success)
                {
                    return;
                }
                Duration = valid.Result.ToString(AppConst.TimeFormatString);
            }).Until(OnError);
        }

        public override void Hide()
        {
            // An unparseable Duration falls back to zero rather than skipping the event.
            ParseResult<TimeSpan> valid = VerifyDuration(Duration);
            var ts = TimeSpan.Zero;
            if (valid.Success)
            {
                ts = valid.Result;
            }

            int units;
            // The comparison is textual, so a reformatted but equal duration still counts as
            // changed. The event is published only when Units parses as an integer.
            if ((InitialDuration != Duration || InitialUnits != Units) && int.TryParse(Units, out units))
            {
                _publish(new DefaultTimePeriodChanged(ts, units));
            }
            base.Hide();
        }

        /// <summary>
        /// Sets ErrorText as a side effect on both paths. On failure it clears to empty; on success
        /// it shows MustBeInt.
        /// </summary>
        ParseResult<int> VerifyUnits(string units)
        {
            int parsedTime;
            if (!int.TryParse(units, out parsedTime))
            {
                ErrorText = AppResources.MustBeInt;
                return new ParseResult<int>(false, 0);
            }
            ErrorText = string.Empty;

            return new ParseResult<int>(true, parsedTime);
        }

        /// <summary>
        /// Accepts either ':' or '.' as the separator. One segment is read as minutes, and two
        /// segments as hours then minutes; for example, "2.15" gives 2 h 15 m, which is 135
        /// minutes. Any failure, including a null input or three or more segments, is caught here,
        /// sets ErrorText to MustBeTime and returns false with TimeSpan.MinValue.
        /// </summary>
        ParseResult<TimeSpan> VerifyDuration(string duration)
        {
            var timeSpan = TimeSpan.MinValue;
            try
            {
                var durationSegments = duration.Split(new[] { ':', '.' });

                if (durationSegments.Length == 1)
                {
                    timeSpan = TimeSpan.FromMinutes(durationSegments[0].ParseEmptyZero());
                }
                else if (durationSegments.Length == 2)
                {
                    timeSpan = TimeSpan.FromHours(durationSegments[0].ParseEmptyZero());
                    timeSpan = timeSpan.Add(TimeSpan.FromMinutes(durationSegments[1].ParseEmptyZero()));
                }
                else
                {
                    // Reaching this branch routes three or more segments into the same catch path
                    // as any other parse failure.
                    throw new Exception();
                }
                ErrorText = string.Empty;
            }
            catch (Exception)
            {
                ErrorText = AppResources.MustBeTime;
                return new ParseResult<TimeSpan>(false, TimeSpan.MinValue);
            }
            return new ParseResult<TimeSpan>(true, timeSpan);
        }
    }
}
