/*
 * Builds the display values for one matter's row in a month timesheet view from a
 * MatterTimesheetStatistic. The constructor stores the mode, statistic type, currency symbol and
 * fee flag, then calls CalculateUnitsValue. That method picks the chargeable, non-chargeable or
 * total figure, formats it as a duration or a unit count, and also builds a fee string when fees
 * are shown. TypeInitial, IconColor and CategoryAndTitle are worked out from the matter category
 * and title each time they are read.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using BelvoVio.Common;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using Xamarin.Forms;

namespace BelvoVio.Features.Timesheet.MonthPage
{
    public class MatterMonthCellModel : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Chooses which of the chargeable, non-chargeable or total figures CalculateUnitsValue
        /// reads.
        /// </summary>
        private readonly StatisticsType _statType;

        /// <summary>
        /// Duration formats the figure as hours, and any other mode formats it as a unit count.
        /// </summary>
        private readonly TimeMode _timeCaptureMode;

        public MatterTimesheetStatistic TimeslipsForMatter { get; private set; }

        public bool ShowFees { get; private set; }

        private string _currencySymbol { get; set; }

        public string UnitsDisplay { get; private set; }

        /// <summary>
        /// Stays null unless ShowFees was true when CalculateUnitsValue ran.
        /// </summary>
        public string FeesDisplay { get; private set; }

        public bool ShowRefreshIcon { get; private set; }

        /// <summary>
        /// Set only in the constructor, so a later call to CalculateUnitsValue does not update it.
        /// </summary>
        public bool IsEmpty { get; private set; }

        public string TypeInitial
        {
            get
            {
                if (TimeslipsForMatter.MatterCategory.IsNullOrWhitespace())
                    return "";

                var categoryWords = TimeslipsForMatter.MatterCategory?.Split(new[] { ' ', '/', '\\' }) ?? new[] { "" };

                // Each word is cut down to ASCII letters and words left empty are dropped, e.g.
                // "3D Print/Media" gives D, Print, Media.
                categoryWords = categoryWords.Select(s => Regex.Replace(s, @"[^a-zA-Z]", "")).Where(s => !s.IsNullOrWhitespace()).ToArray();

                if (categoryWords.Length == 0)
                    return "";

                // Two or more words give the first letters of the first two ("Family Law" gives
                // "FL"), and one word gives up to its first two characters ("Tax" gives "Ta").
                return categoryWords.Length > 1
                    ? "{0}{1}".FormatWith(categoryWords[0][0], categoryWords[1][0])
                    : categoryWords[0].Substring(0, Math.Min(2, categoryWords[0].Length));
            }
        }

        /// <summary>
        /// Maps the category's hash to a palette index, so within a run equal categories share a
        /// colour, and a null category uses the first colour.
        /// </summary>
        public Color IconColor
            => AppConst.MatterColors[
                Math.Abs(TimeslipsForMatter.MatterCategory?.GetHashCode() ?? 0) % AppConst.MatterColors.Length];

        public MatterMonthCellModel(
            MatterTimesheetStatistic monthTimeslip,
            TimeMode timeCaptureMode,
            StatisticsType statType,
            string currencySymbol,
            bool showFees = false)
        {
            IsEmpty = false;
            TimeslipsForMatter = monthTimeslip;
            _timeCaptureMode = timeCaptureMode;
            ShowFees = showFees;
            _statType = statType;
            _currencySymbol = currencySymbol;
            // ShowFees and the currency symbol must already be set here, because
            // CalculateUnitsValue reads them to build FeesDisplay.
            CalculateUnitsValue();

            // Matches the defaults CalculateUnitsValue writes when the chosen figure has no value,
            // and a units figure of 0 also gives "0 units".
            if (UnitsDisplay == "0 units" || UnitsDisplay == "0:00")
                IsEmpty = true;
        }

        /// <summary>
        /// Category comes first, e.g. "Litigation | Smith v Jones".
        /// </summary>
        public string CategoryAndTitle => "{1} | {0}".FormatWith(TimeslipsForMatter.Title, TimeslipsForMatter.MatterCategory);

        public void CalculateUnitsValue()
        {
            switch (_timeCaptureMode)
            {
                case TimeMode.Duration:
                    {
                        // Kept when the chosen duration has no value or the statistic type matches
                        // no case.
                        UnitsDisplay = "0:00";
                        switch (_statType)
                        {
                            case StatisticsType.Chargeable:
                                if (TimeslipsForMatter.ChargeableTimeMins.HasValue)
                                    UnitsDisplay = AppConst.FormatTimespanAsLongHours(TimeslipsForMatter.ChargeableDuration.Value);
                                break;
                            case StatisticsType.NonChargeable:
                                if (TimeslipsForMatter.NonChargeableDuration.HasValue)
                                    UnitsDisplay = AppConst.FormatTimespanAsLongHours(TimeslipsForMatter.NonChargeableDuration.Value);
                                break;
                            case StatisticsType.Total:
                                if (TimeslipsForMatter.TotalDuration.HasValue)
                                    UnitsDisplay = AppConst.FormatTimespanAsLongHours(TimeslipsForMatter.TotalDuration.Value);
                                break;
                        }
                    }
                    break;

                default: // units
                    {
                        UnitsDisplay = "0";
                        switch (_statType)
                        {
                            case StatisticsType.Chargeable:
                                if (TimeslipsForMatter.ChargeableUnits.HasValue)
                                    UnitsDisplay = TimeslipsForMatter.ChargeableUnits.Value.ToString();
                                break;
                            case StatisticsType.NonChargeable:
                                if (TimeslipsForMatter.NonChargeableUnits.HasValue)
                                    UnitsDisplay = TimeslipsForMatter.NonChargeableUnits.Value.ToString();
                                break;
                            case StatisticsType.Total:
                                if (TimeslipsForMatter.TotalUnits.HasValue)
                                    UnitsDisplay = TimeslipsForMatter.TotalUnits.Value.ToString();
                                break;
                        }
                        // The singular form is used only when the text is exactly "1", so "1"
                        // gives "1 unit" and "0" gives "0 units".
                        UnitsDisplay = UnitsDisplay + " unit{0}".FormatWith(UnitsDisplay == "1" ? "" : "s");
                    }
                    break;
            }

            if (ShowFees)
            {
                // N0 rounds to whole numbers with the current culture's grouping and puts the
                // symbol first, e.g. "$" and 1234.6 give "$1,235" under en-US, while a missing fee
                // gives "$0".
                FeesDisplay = TimeslipsForMatter.FeeValue.HasValue
                    ? "{1}{0}".FormatWith(TimeslipsForMatter.FeeValue.Value.ToString("N0"), _currencySymbol)
                    : "{0}0".FormatWith(_currencySymbol);
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
