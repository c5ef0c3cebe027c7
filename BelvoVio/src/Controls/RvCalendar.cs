/*
 * Draws a month as a grid of day buttons. The grid is thrown away and rebuilt from scratch once
 * from the constructor and again whenever CurrentMonth, SelectedDate or MarkedDates is set to a
 * new value. Build works out the first and last visible days from the culture's first day of week,
 * adds a header row of short day names, then walks through the days one at a time, starting a new
 * grid row at each week start. A tap writes SelectedDate, which triggers the rebuild that moves
 * the highlight.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// Month grid: a row of weekday names, then whole weeks from the one holding the 1st of
    /// CurrentMonth to the one holding its last day. Tapping a day sets SelectedDate (two-way);
    /// a day in MarkedDates shows a dot in its colour. Days of the neighbouring months are greyed.
    /// </summary>
    public class RvCalendar : Grid
    {
        public static readonly BindableProperty CurrentMonthProperty =
            BindableProperty.Create(nameof(CurrentMonth), typeof(DateTime), typeof(RvCalendar), DateTime.Today,
                propertyChanged: (b, o, n) => ((RvCalendar)b).Build());

        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime), typeof(RvCalendar), DateTime.Today, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((RvCalendar)b).Build());

        public static readonly BindableProperty MarkedDatesProperty =
            BindableProperty.Create(nameof(MarkedDates), typeof(IList<MarkedDate>), typeof(RvCalendar), null,
                propertyChanged: (b, o, n) => ((RvCalendar)b).Build());

        public DateTime CurrentMonth
        {
            get { return (DateTime)GetValue(CurrentMonthProperty); }
            set { SetValue(CurrentMonthProperty, value); }
        }

        public DateTime SelectedDate
        {
            get { return (DateTime)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public IList<MarkedDate> MarkedDates
        {
            get { return (IList<MarkedDate>)GetValue(MarkedDatesProperty); }
            set { SetValue(MarkedDatesProperty, value); }
        }

        public RvCalendar()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
            for (var c = 0; c < 7; c++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            Build();
        }

        void Build()
        {
            Children.Clear();
            RowDefinitions.Clear();

            var firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            // Only the year and month of CurrentMonth are used; its day and time are dropped.
            var first = new DateTime(CurrentMonth.Year, CurrentMonth.Month, 1);
            var last = first.AddMonths(1).AddDays(-1);
            // The offset is how many days the 1st falls after the week start, kept within 0 to 6
            // by adding 7 before the modulo. For example, a 1st on a Wednesday (3) in a week that
            // starts on Monday (1) gives (3 - 1 + 7) % 7 = 2, so the grid begins two days earlier,
            // on Monday.
            var start = first.AddDays(-(((int)first.DayOfWeek - (int)firstDayOfWeek + 7) % 7));
            // Works the same way going forward. A last day on a Friday (5) with a Monday start
            // sits in column 4, so 6 - 4 = 2 days are added to reach Sunday, the end of the week.
            var end = last.AddDays(6 - ((int)last.DayOfWeek - (int)firstDayOfWeek + 7) % 7);

            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (var c = 0; c < 7; c++)
            {
                Children.Add(new Label
                {
                    Text = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName((DayOfWeek)(((int)firstDayOfWeek + c) % 7)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextColor = AppConst.LabelGrey
                }, c, 0);
            }

            // A null list counts as empty. Several marks on the same calendar day collapse to the
            // colour of the last one, and any time of day is ignored.
            var marks = (MarkedDates ?? new List<MarkedDate>())
                .GroupBy(m => m.Date.Date)
                .ToDictionary(g => g.Key, g => g.Last().Colour);

            var row = 0;
            for (var day = start; day <= end; day = day.AddDays(1))
            {
                var column = ((int)day.DayOfWeek - (int)firstDayOfWeek + 7) % 7;
                // start always falls in column 0, so the first day opens row 1, below the header
                // in row 0.
                if (column == 0)
                {
                    row++;
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                // The copy gives each click handler its own date. The for loop's variable is
                // shared across iterations and would hold the value past end.
                var date = day;
                // Compared by date only, so a SelectedDate that carries a time of day still
                // highlights its day.
                var isSelected = date == SelectedDate.Date;
                var button = new Button
                {
                    Text = date.Day.ToString(),
                    BackgroundColor = isSelected ? AppConst.SelectedRed : Color.Transparent,
                    TextColor = isSelected ? Color.White : date.Month == first.Month ? Color.Black : AppConst.BackgroundGrey,
                    Padding = 0
                };
                button.Clicked += (s, e) => SelectedDate = date;

                var dot = new BoxView
                {
                    HeightRequest = 6,
                    WidthRequest = 6,
                    CornerRadius = 3,
                    HorizontalOptions = LayoutOptions.Center,
                    Color = marks.TryGetValue(date, out var colour) ? colour : Color.Transparent,
                    IsVisible = marks.ContainsKey(date)
                };

                Children.Add(new StackLayout { Spacing = 0, Children = { button, dot } }, column, row);
            }
        }
    }
}
