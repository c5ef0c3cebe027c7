/*
 * Wraps a date picker, a time picker and four quick-select buttons around one bindable DateTime.
 * Changes to DateAndTime or DisableDatePicker pass through the OnPropertyChanged override into
 * SetViewValues, which writes the value out to the pickers and relabels the buttons. Handlers
 * wired in SetupRelations work the other way: they build a new DateTime from a picker or button
 * and assign it back, which starts the cycle again.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateAndTimePicker : ContentView
    {
        #region Bindable Properties

        public static readonly BindableProperty DateAndTimeProperty =
            BindableProperty.Create<DateAndTimePicker, DateTime>(p => p.DateAndTime, default(DateTime));

        public DateTime DateAndTime
        {
            get
            {
                return (DateTime)GetValue(DateAndTimeProperty);
            }
            set
            {
                // Equal values return early, so assigning the same moment again raises no change
                // notice and causes no extra refresh.
                if (DateTime.Equals(DateAndTime, value)) return;
                SetValue(DateAndTimeProperty, value);
                OnPropertyChanged(nameof(DateAndTime));
            }
        }

        public static readonly BindableProperty DisableDatePickerProperty =
            BindableProperty.Create<DateAndTimePicker, bool>(p => p.DisableDatePicker, false);

        public bool DisableDatePicker
        {
            get
            {
                return (bool)GetValue(DisableDatePickerProperty);
            }
            set
            {
                if (DisableDatePicker == value) return;
                SetValue(DisableDatePickerProperty, value);
                OnPropertyChanged(nameof(DisableDatePicker));
            }
        }

        #endregion

        public DateAndTimePicker()
        {
			// InitializeComponent creates the named pickers and buttons, so it must run before
			// handlers are attached and view values are written.
			InitializeComponent();
            SetupRelations();
            SetViewValues();
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // Only DateAndTime and DisableDatePicker changes refresh the pickers and button labels.
            if (propertyName == nameof(DateAndTime) || propertyName == nameof(DisableDatePicker))
                SetViewValues();
        }

        private void SetViewValues()
        {
            // Only the date picker is disabled; the time picker and quick-select buttons stay
            // usable.
            this.datePicker.IsEnabled = !DisableDatePicker;
            this.datePicker.Date = DateAndTime;
            this.timePicker.Time = DateAndTime.TimeOfDay;

            // Converts the 24-hour clock to 12-hour labels: hour 13 gives 1 pm, hour 0 gives 12 am
            // and hour 12 gives 12 pm.
            var hour = this.DateAndTime.Hour % 12;

            if (hour == 0)
                hour = 12;

            var AmPm = this.DateAndTime.Hour >= 12 ? "pm" : "am";

            QuickSelect0.Text = $"{hour}:00 {AmPm}";
            QuickSelect15.Text = $"{hour}:15 {AmPm}"; 
            QuickSelect30.Text = $"{hour}:30 {AmPm}";
            QuickSelect45.Text = $"{hour}:45 {AmPm}";
        }

        private void SetupRelations()
        {
            QuickSelect0.Clicked += (sender, e) =>
            {                
                DateTime d = DateAndTime;
                // Keeps the date and hour, sets minutes to 0 and drops seconds, so 14:37:20
                // becomes 14:00:00. The other buttons do the same with 15, 30 and 45.
                DateAndTime =  d.Date.Add(new TimeSpan(DateAndTime.Hour, 00, 0));
            };

            QuickSelect15.Clicked += (sender, e) =>
            {
                DateTime d = DateAndTime;
                DateAndTime = d.Date.Add(new TimeSpan(DateAndTime.Hour, 15, 0));
            };

            QuickSelect30.Clicked += (sender, e) =>
            {
                DateTime d = DateAndTime;
                DateAndTime = d.Date.Add(new TimeSpan(DateAndTime.Hour, 30, 0));
            };

            QuickSelect45.Clicked += (sender, e) =>
            {
                DateTime d = DateAndTime;
                DateAndTime = d.Date.Add(new TimeSpan(DateAndTime.Hour, 45, 0));
            };

            this.datePicker.DateSelected += (sender, e) =>
            {
                // If SetViewValues writing the picker's Date raises this event, the date
                // comparison stops that echo from assigning again.
                if (DateAndTime.Date != e.NewDate.Date)
                {
                    DateAndTime = e.NewDate.Date.AddTicks(DateAndTime.TimeOfDay.Ticks);
                }
            };

            this.timePicker.PropertyChanged += (sender, e) => {                
                if (e.PropertyName == "Time")
                {
                    // SetViewValues sets timePicker.Time from DateAndTime, so this tick comparison
                    // keeps that write from being fed back as a new value.
                    if (DateAndTime.TimeOfDay.Ticks != timePicker.Time.Ticks)
                    {
                        DateAndTime = DateAndTime.Date.AddTicks(timePicker.Time.Ticks);
                    }
                }
            };
        }
    }
}
