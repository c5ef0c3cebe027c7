/*
 * Turns three bindable values into a grid of buttons. A change to any of them runs BuildButtons,
 * which throws away every child, row and column and lays them all out again. Because each button
 * captures SelectedCommand and CurrentHour when it is built, a rebuild is the only way a new
 * command or hour reaches the buttons.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// Quick-pick buttons for the minutes of the current hour, one per unit (60 / UnitsPerHour
    /// minutes apart; quarter hours when units are shorter than 5 minutes). Each is labelled with
    /// the time it picks, e.g. "9:15", the last one "10:00", and runs SelectedCommand with its
    /// minutes (60 for the last).
    /// </summary>
    public class TimeButtons : Grid
    {
        public static readonly BindableProperty UnitsPerHourProperty = BindableProperty.Create(nameof(UnitsPerHour), typeof(int), typeof(TimeButtons), 0,
            propertyChanged: (buttons, oldValue, newValue) => ((TimeButtons)buttons).BuildButtons());

        public static readonly BindableProperty CurrentHourProperty = BindableProperty.Create(nameof(CurrentHour), typeof(int), typeof(TimeButtons), 0,
            propertyChanged: (buttons, oldValue, newValue) => ((TimeButtons)buttons).BuildButtons());

        public static readonly BindableProperty SelectedCommandProperty = BindableProperty.Create(nameof(SelectedCommand), typeof(ICommand), typeof(TimeButtons), null,
            propertyChanged: (buttons, oldValue, newValue) => ((TimeButtons)buttons).BuildButtons());

        public int UnitsPerHour
        {
            get { return (int)GetValue(UnitsPerHourProperty); }
            set { SetValue(UnitsPerHourProperty, value); }
        }

        public int CurrentHour
        {
            get { return (int)GetValue(CurrentHourProperty); }
            set { SetValue(CurrentHourProperty, value); }
        }

        public ICommand SelectedCommand
        {
            get { return (ICommand)GetValue(SelectedCommandProperty); }
            set { SetValue(SelectedCommandProperty, value); }
        }

        public TimeButtons()
        {
            RowSpacing = 5;
            ColumnSpacing = 5;
        }

        void BuildButtons()
        {
            Children.Clear();
            ColumnDefinitions.Clear();
            RowDefinitions.Clear();

            // Zero or a negative count leaves the grid empty, and it also keeps the division below
            // from failing on zero.
            if (UnitsPerHour <= 0)
                return;

            // For example, 4 units gives step 15, four buttons and one row of four. 12 units gives
            // step 5 and twelve buttons in 6 columns over 2 rows. 20 units is over 12, so it falls
            // back to 15.
            var step = UnitsPerHour > 12 ? 15 : 60 / UnitsPerHour;
            var count = 60 / step;
            // Up to six fit on one row; more are split over two.
            var columns = count > 6 ? (count + 1) / 2 : count;

            for (var c = 0; c < columns; c++)
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // This is the ceiling of count / columns. For example, 9 buttons in 5 columns gives (9
            // + 4) / 5 = 2 rows.
            for (var r = 0; r < (count + columns - 1) / columns; r++)
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            for (var i = 0; i < count; i++)
            {
                // Times start one step past the hour. With CurrentHour 9 and step 15 the buttons
                // read 9:15, 9:30, 9:45 and 10:00.
                var minutes = (i + 1) * step;
                var button = new Button
                {
                    Text = minutes >= 60 ? "{0}:00".FormatWith(CurrentHour + 1) : "{0}:{1:D2}".FormatWith(CurrentHour, minutes),
                    Command = SelectedCommand,
                    CommandParameter = minutes
                };
                // Buttons fill the grid left to right, one row at a time.
                SetColumn(button, i % columns);
                SetRow(button, i / columns);
                Children.Add(button);
            }
        }
    }
}
