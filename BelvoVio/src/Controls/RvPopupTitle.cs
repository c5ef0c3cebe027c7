using System;
using System.Linq.Expressions;
using System.Windows.Input;
using Xamarin.Forms;


namespace BelvoVio.Controls
{
    internal class RvPopupTitle : Grid
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create<RvPopupTitle, string>(p => p.Text, null);
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                // Ordinal comparison treats text differing only in case or culture form as a
                // change; equal text returns early and raises no notification.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                    return;
                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create<RvRowText, ICommand>(p => p.TappedCommand, null);
        public ICommand TappedCommand
        {
            get { return (ICommand)GetValue(TappedCommandProperty); }
            set
            {
                // Uses object equality, so assigning the same command instance again does nothing.
                if (Equals(TappedCommand, value))
                    return;
                SetValue(TappedCommandProperty, value);
                OnPropertyChanged(nameof(TappedCommand));
            }
        }

        public RvPopupTitle()
        {
            // The whole grid is the tap target; the command is read at tap time, so one assigned
            // after construction still runs, always with a null parameter, and only when
            // CanExecute allows it.
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    if (TappedCommand != null && TappedCommand.CanExecute(null))
                        TappedCommand.Execute(null);
                })
            });

            Padding = new Thickness(10, 0);
            HeightRequest = 40;
            BackgroundColor = AppConst.LightLightGray;

            // Binding the label to the control itself keeps it tied to Text even when a parent
            // changes the inherited BindingContext.
            var label = new Label
            {
                BindingContext = this,
                TextColor = Color.Gray,
                BackgroundColor = Color.Transparent,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // The size is set after creation because GetNamedSize takes the element it sizes.
            label.FontSize = Device.GetNamedSize(NamedSize.Large, label);
            
            label.SetBinding<RvPopupTitle>(Label.TextProperty, p => p.Text);
            Children.Add(label);

            // The "X" has no recognizer of its own and sits in the same single cell as the title,
            // right-aligned within the padding.
            var button = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                Text = "X",
                TextColor = Color.Gray,
                Style = AppConst.Bold,
                FontAttributes = FontAttributes.Bold,
            };
            button.FontSize = Device.GetNamedSize(NamedSize.Large, button);
            
            // Added after the title, so it is drawn above it where they overlap.
            Children.Add(button);

        }
    }
}
