/*
 * Shows a duration as a Picker's single entry and forwards changes to a bound command. Setting
 * SelectedTime, directly or by two-way binding, runs the static callback, which rewrites that
 * entry and, only while the control is enabled, passes the time to TimeChangeOccured, which
 * executes TimeChanged if set and CanExecute allows.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public class TimeCountdownPicker : Picker
    {
        public TimeCountdownPicker()
        {
            FontSize = 60;
            // Seeds the one entry the change callback overwrites through Items[0]; without it that
            // index would not exist.
            Items.Add("00:00");
            SelectedIndex = 0;
            // Zero equals the property default, so this assignment returns early and the callback
            // does not run.
            SelectedTime= TimeSpan.Zero;
        }

        public TimeSpan SelectedTime
        {
            get => (TimeSpan) GetValue(SelectedTimeProperty);
            set
            {
                if (Equals(SelectedTime, value)) return;
                SetValue(SelectedTimeProperty, value);
                OnPropertyChanged();
            }
        }

        public void TimeChangeOccured(TimeSpan selected)
        {
            if (TimeChanged != null && TimeChanged.CanExecute(selected))
            {
                TimeChanged.Execute(selected);
            }
        }

        public ICommand TimeChanged
        {
            get => (ICommand)GetValue(TimeChangedProperty);
            set
            {
                if (Equals(TimeChanged, value)) return;
                SetValue(TimeChangedProperty, value);
                OnPropertyChanged();
            }
        }
        public static readonly BindableProperty SelectedTimeProperty =
            BindableProperty.Create(nameof(SelectedTime), typeof(TimeSpan), typeof(TimeCountdownPicker),TimeSpan.Zero,BindingMode.TwoWay,null,OnSelectedTimePropertyPropertyChanged);

        private static void OnSelectedTimePropertyPropertyChanged(BindableObject bindable, object value, object newValue)
        {
            var timePicker = (TimeCountdownPicker) bindable;
            var selectedTime = (TimeSpan)newValue;
            // TimeSpan text starts hh:mm, so 01:30:00 becomes "01:30"; a value with days, such as
            // 1.02:03:04, gives "1.02:".
            var selectedTimeString = ((TimeSpan) newValue).ToString().Substring(0, 5);
            
            timePicker.Items[0] = selectedTimeString;
            timePicker.SelectedIndex = 0;
          
            if (timePicker.IsEnabled)
            {
                timePicker.TimeChangeOccured(selectedTime);
            }
        }

        public static readonly BindableProperty TimeChangedProperty =
            BindableProperty.Create<TimeCountdownPicker, ICommand>(p => p.TimeChanged, null);

    }
}
