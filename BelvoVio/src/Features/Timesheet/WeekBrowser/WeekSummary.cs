/*
 * Lays out a week as a row of equal-width day columns, each showing the day's short name, day of
 * month and total hours. Setting Days or CurrentDay calls Build, which throws away the previous
 * grid and builds a new one from scratch. Each column's labels are bound to its day item, so
 * changes to an item's values update the column without a rebuild. Tapping a column passes that
 * item's current DayDate to DaySelectedCommand.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Input;
using BelvoVio.Features.Composition;
using Xamarin.Forms;

namespace BelvoVio.Features.Timesheet.WeekBrowser
{
    /// <summary>
    /// One column per day of the week: the day's name, its date and its total hours. Each day is
    /// bound by name (DayDate, TotalHours, TextColor, as BrowseWeekPageModel.TimeslipForDayInfo
    /// has them); the current day is shaded, and tapping a day runs DaySelectedCommand with its
    /// date.
    /// </summary>
    public class WeekSummary : ContentView
    {
        /// <summary>
        /// The week's colours and fonts; they stay unset until the brand assigns them.
        /// </summary>
        public static class Theme
        {
            public static FontAndColor ErrorDay { get; set; }
            public static FontAndColor CurrentDay { get; set; }
            public static FontAndColor Foreground { get; set; }
            public static FontAndColor OtherDays { get; set; }
        }

        /// <summary>
        /// Setting the command does not rebuild, because each tap looks the command up only when it
        /// happens.
        /// </summary>
        public static readonly BindableProperty DaySelectedCommandProperty =
            BindableProperty.Create(nameof(DaySelectedCommand), typeof(ICommand), typeof(WeekSummary));

        public static readonly BindableProperty DaysProperty =
            BindableProperty.Create(nameof(Days), typeof(IEnumerable), typeof(WeekSummary), propertyChanged: (b, o, n) => ((WeekSummary) b).Build());

        /// <summary>
        /// The default is today's date as read when the property is registered.
        /// </summary>
        public static readonly BindableProperty CurrentDayProperty =
            BindableProperty.Create(nameof(CurrentDay), typeof(DateTime), typeof(WeekSummary), DateTime.Today, propertyChanged: (b, o, n) => ((WeekSummary) b).Build());

        public ICommand DaySelectedCommand
        {
            get { return (ICommand) GetValue(DaySelectedCommandProperty); }
            set { SetValue(DaySelectedCommandProperty, value); }
        }

        public IEnumerable Days
        {
            get { return (IEnumerable) GetValue(DaysProperty); }
            set { SetValue(DaysProperty, value); }
        }

        public DateTime CurrentDay
        {
            get { return (DateTime) GetValue(CurrentDayProperty); }
            set { SetValue(CurrentDayProperty, value); }
        }

        private void Build()
        {
            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            var column = 0;

            // A null Days is treated as empty and gives a grid with no columns.
            foreach (var day in (Days ?? new object[0]).Cast<object>())
            {
                // Each item must have a public DateTime property named DayDate. Without it, this
                // line throws.
                var date = (DateTime) day.GetType().GetProperty("DayDate").GetValue(day);
                var cell = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(0, 5),
                    BindingContext = day,
                    BackgroundColor = date.Date == CurrentDay.Date ? Theme.CurrentDay?.Color ?? Color.Transparent : Theme.OtherDays?.Color ?? Color.Transparent
                };

                // The day's date is bound, as the week page moves the same slots to another week.
                var name = new Label { HorizontalTextAlignment = TextAlignment.Center };
                // "ddd" gives the abbreviated day name in the current culture, such as "Mon".
                name.SetBinding(Label.TextProperty, "DayDate", stringFormat: "{0:ddd}");
                var number = new Label { HorizontalTextAlignment = TextAlignment.Center };
                number.SetBinding(Label.TextProperty, "DayDate.Day");
                var hours = new Label { HorizontalTextAlignment = TextAlignment.Center };
                hours.SetBinding(Label.TextProperty, "TotalHours");
                // The hours colour comes from each item's TextColor, while the name and number use
                // the theme foreground.
                hours.SetBinding(Label.TextColorProperty, "TextColor");
                if (Theme.Foreground != null)
                {
                    name.TextColor = number.TextColor = Theme.Foreground.Color;
                }

                cell.Children.Add(name);
                cell.Children.Add(number);
                cell.Children.Add(hours);
                // DayDate is read again at tap time, so a day moved to another week reports its
                // new date. With no command set, the tap does nothing.
                cell.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => DaySelectedCommand?.Execute(day.GetType().GetProperty("DayDate").GetValue(day))) });

                // Star widths split the width evenly, so seven days get one seventh each.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                Grid.SetColumn(cell, column++);
                grid.Children.Add(cell);
            }

            Content = grid;
        }
    }
}
