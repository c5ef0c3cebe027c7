/*
 * Renders TimeCountdownPicker as a native 24-hour TimePicker scaled to 70 percent.
 * Element.SelectedTime is pushed into the picker when the control is created and whenever that
 * property changes. Picker changes flow back through Element.TimeChangeOccured as an
 * hours-and-minutes TimeSpan.
 */
using System;
using Android.Widget;
using BelvoVio.Controls;
using BelvoVio.Droid;
using Java.Lang;
using Console = System.Console;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TimeCountdownPicker), typeof(InlineTimePickerRendererDroid))]
namespace BelvoVio.Droid
{
    public class InlineTimePickerRendererDroid : ViewRenderer<TimeCountdownPicker, TimePicker>
    {
        TimePicker _timePicker;
        NumberPicker _hourPicker;
        NumberPicker _minutePicker;
        public InlineTimePickerRendererDroid()
        {
            
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TimeCountdownPicker> e)
        {
            base.OnElementChanged(e);

            // A control exists only after an earlier attach; on first attach a new picker is built
            // from the current SelectedTime, otherwise the existing one is reused.
            if (Control == null)
            {
                _timePicker = new TimePicker(Xamarin.Forms.Forms.Context);
                _timePicker.ScaleX = 0.7f;
                _timePicker.ScaleY = 0.7f;
                // The cast truncates TotalHours, so 2h45m gives hour 2 and minute 45. Unlike the
                // Hours component used in OnElementPropertyChanged, it also counts whole days.
                _timePicker.CurrentHour = (Java.Lang.Integer)(int)Element.SelectedTime.TotalHours;
                _timePicker.CurrentMinute = (Java.Lang.Integer)Element.SelectedTime.Minutes;
            }
            else
                _timePicker = Control;


            if (Element != null)
            {
                Console.WriteLine("ElementChanged");
                var set = Element as TimeCountdownPicker;
                _timePicker.SetIs24HourView(Java.Lang.Boolean.True);

                _timePicker.TimeChanged += HandleTimeChanged;

            }

            if (_timePicker != null)
                SetNativeControl(_timePicker);
        }


        TimeSpan RoundToClosestMinute(TimeSpan time, TimeSpan interval)
        {
            if (interval == TimeSpan.Zero)
                return time;

            var remainder = time.Ticks % interval.Ticks;
            var add = remainder > interval.Ticks / 2 ? interval.Ticks : 0;
            return new TimeSpan(time.Ticks + add - remainder);
        }

        void HandleTimeChanged(object sender, TimePicker.TimeChangedEventArgs et)
        {
            // Example: hour 14 and minute 5 give newTime 14:05, and the element receives new
            // TimeSpan(0, 14, 5, 0); only newTime.Minutes is used, which matches et.Minute for 0
            // to 59.
            var newTime = TimeSpan.FromHours(et.HourOfDay).Add(TimeSpan.FromMinutes(et.Minute));
            Element.TimeChangeOccured(new TimeSpan(0, et.HourOfDay, newTime.Minutes, 0));
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == "SelectedTime")
            {
                // Only the Hours component is used here, so a SelectedTime of 1 day 2 hours shows
                // hour 2.
                _timePicker.CurrentHour = (Java.Lang.Integer)Element.SelectedTime.Hours;
                _timePicker.CurrentMinute = (Java.Lang.Integer)Element.SelectedTime.Minutes;
            }
        }

    }
}
