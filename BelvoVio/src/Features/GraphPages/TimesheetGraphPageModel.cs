/*
 * Builds OxyPlot charts of timesheet statistics over a date range and exposes the current chart
 * through DisplayedChart, which raises a property change when the chart is replaced. Configure
 * should run before any chart is built, because the builders read the range it sets. The pie
 * builder makes one slice per matter, sized by units or minutes depending on the time capture
 * mode. The bar builder first pads the statistics to one entry per day, then stacks chargeable
 * over non-chargeable columns against a value axis scaled from the standard working day.
 */
using BelvoVio.GraphQL.App;
using System;
using System.Linq;
using System.Collections.Generic;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using OxyPlot.Series;
using OxyPlot;
using BelvoVio.Common;
using OxyPlot.Axes;

namespace BelvoVio.Features.GraphPages
{
    public class TimesheetGraphPageModel : OutputViewModel, IViewModelWithCfg<TimesheetGraphPageModel.Cfg>
    {
        /// <summary>
        /// Configure copies these from Cfg and keeps EndDate no earlier than StartDate.
        /// </summary>
        public DateTime StartDate;
        public DateTime EndDate;
        public GraphType GraphType;

        private PlotModel _displayedChart;
        public PlotModel DisplayedChart
        {
            get => _displayedChart;
            private set
            {
                // Assigning a chart that Equals the current one raises no notification.
                if (Equals(_displayedChart, value)) return;

                _displayedChart = value;
                OnPropertyChanged();
            }
        }

        public void Configure(Cfg cfg)
        {
            StartDate = cfg.StartDate;
            EndDate = cfg.EndDate;
            // An inverted range shrinks to a single day: a start on the 10th and an end on the 8th
            // both become the 10th, so the bar chart gets one column.
            if (EndDate < StartDate)
            {
                EndDate = StartDate;
            }
            GraphType = cfg.GraphType;

        }

        public class Cfg : PropertiesBasedCfg
        {
            public DateTime StartDate;
            public DateTime EndDate;
            public GraphType GraphType;
        }

        public TimesheetGraphPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            
        }

        public override IDisposable Show()
        {
            return base.Show();
        }

        /// <summary>
        /// Units mode sizes each slice by TotalUnits and other modes by TotalDuration in minutes; a
        /// null value counts as 0 in either case.
        /// </summary>
        void CreatePieGraph(GraphQL.Client.Models.Timesheet.MatterTimesheetStatistic[] matters)
        {

            var chart = new PlotModel { Title = "Hours", LegendBorderThickness = 1, LegendFontSize = 8 };
            var pieSeries = new PieSeries
            {
                StrokeThickness = 2.0,
                InsideLabelPosition = 0.8,
                AngleSpan = 360,
                StartAngle = 0
            };
            // Format index 2 is the slice percentage, rounded here to a whole number, and the
            // outside labels are blanked.
            pieSeries.InsideLabelFormat = "{2:0} %";
            pieSeries.OutsideLabelFormat = "";
            if (_app.Settings.TimeCaptureMode == TimeMode.Units)
            {
                foreach (var matter in matters)
                {
                    pieSeries.Slices.Add(new PieSlice(matter.Title, matter.TotalUnits.GetValueOrDefault()) { IsExploded = true });
                }
            }
            else
            {
                foreach (var matter in matters)
                {
                    pieSeries.Slices.Add(new PieSlice(matter.Title, matter.TotalDuration?.TotalMinutes ?? 0d) { IsExploded = true });
                }
            }
            chart.Series.Add(pieSeries);
            DisplayedChart = chart;
        }

        /// <summary>
        /// Padding first makes position i stand for StartDate plus i days, which is what lets the
        /// labels below be generated by counting days.
        /// </summary>
        void CreateBarGraph(GraphQL.Client.Models.Timesheet.TimesheetStatistic[] timesheets)
        {
            var chart = new PlotModel { Title = "Hours", LegendBorderThickness = 1, LegendFontSize = 8 };
            timesheets = FillEmptyDates(timesheets);
            float max;
            var currentDate = StartDate.Date;
            var chargeableSeries = new ColumnSeries()
            {
                Title = "Chargeable",
                IsStacked = true,
                FillColor = OxyColors.Green
            };
            var nonChargeableSeries = new ColumnSeries()
            {
                Title = "Non Chargeable",
                IsStacked = true,
                FillColor = OxyColors.LimeGreen
            };
            var categoryAxis = new CategoryAxis
            {
                Position = AxisPosition.Bottom
            };
            categoryAxis.IsPanEnabled = false;
            LinearAxis valueAxis;
            if (_app.Settings.TimeCaptureMode == TimeMode.Units)
            {
                // The day target in units is hours per day times units per hour, for example 7.5 ×
                // 10 = 75.
                max = (float)_app.Settings.StandardHoursPerDay * _app.Settings.UnitsPerHour;
                foreach (var stat in timesheets)
                {
                    categoryAxis.Labels.Add(currentDate.ToString("dd/MM"));
                    currentDate = currentDate.AddDays(1);
                    // A day with no statistic still gets zero-height columns, so the labels and
                    // both series keep the same count.
                    if (stat == null)
                    {
                        chargeableSeries.Items.Add(new ColumnItem(0f));
                        nonChargeableSeries.Items.Add(new ColumnItem(0f));
                        continue;
                    }
                    chargeableSeries.Items.Add(new ColumnItem(stat.ChargeableUnits));
                    nonChargeableSeries.Items.Add(new ColumnItem(stat.NonChargeableUnits));

                }
            }
            else
            {
                max = (float)_app.Settings.StandardHoursPerDay;
                foreach (var stat in timesheets)
                {
                    categoryAxis.Labels.Add(currentDate.ToString("dd/MM"));
                    currentDate = currentDate.AddDays(1);
                    if (stat == null)
                    {
                        chargeableSeries.Items.Add(new ColumnItem(0f));
                        nonChargeableSeries.Items.Add(new ColumnItem(0f));
                        continue;
                    }
                    // Minutes are drawn as hours, so 90 chargeable minutes show as 1.5.
                    chargeableSeries.Items.Add(new ColumnItem(stat.ChargeableTimeMins / 60.0));
                    nonChargeableSeries.Items.Add(new ColumnItem(stat.NonChargeableTimeMins / 60.0));
                }
            }
            // Bounds the category axis to the range from 0 to the day count.
            categoryAxis.AbsoluteMinimum = 0f;
            categoryAxis.AbsoluteMaximum = timesheets.Length;
            // The visible top is the day target plus one, and the tick step is half the target
            // rounded up: a 7.5-hour day gives a top of 8.5 and a step of 4. The hard ceiling is
            // 24 in Duration mode, or 24 × UnitsPerHour otherwise.
            valueAxis = new LinearAxis()
            {
                Title = (_app.Settings.TimeCaptureMode == TimeMode.Units ? "Units" : "Hours"),
                Position = AxisPosition.Left,
                MinimumPadding = 0,
                AbsoluteMinimum = 0f,
                Maximum = max + 1,
                AbsoluteMaximum = _app.Settings.TimeCaptureMode == TimeMode.Duration ? 24 : 24 * _app.Settings.UnitsPerHour,
                MajorStep = (Math.Ceiling(max / 2))
            };
            valueAxis.IsZoomEnabled = false;
            chart.Series.Add(chargeableSeries);
            chart.Series.Add(nonChargeableSeries);
            chart.Axes.Add(categoryAxis);
            chart.Axes.Add(valueAxis);
            DisplayedChart = chart;
        }

        /// <summary>
        /// Produces one slot per day, taking the first statistic whose date matches or null if none
        /// does. Later duplicates and dates outside the range are dropped. Full timestamps are
        /// compared, so if EndDate's time of day is earlier than StartDate's, the final day is left
        /// out.
        /// </summary>
        private GraphQL.Client.Models.Timesheet.TimesheetStatistic[] FillEmptyDates(GraphQL.Client.Models.Timesheet.TimesheetStatistic[] timesheets)
        {
            var filledArr = new List<GraphQL.Client.Models.Timesheet.TimesheetStatistic>();
            for (var currentDate = StartDate; currentDate <= EndDate; currentDate = currentDate.AddDays(1))
            {
                filledArr.Add(timesheets.FirstOrDefault(stat => stat.TimesheetDate.Date == currentDate.Date));
            }
            return filledArr.ToArray();
        }
    }
}
