/*
 * Makes a text row tappable through a bindable command: a tap that the command accepts plays a
 * quick shrink-and-restore animation, then runs the command. It also adds an auto-width column and
 * a red ">" arrow, shown or hidden according to TitleText via a null-to-bool converter.
 */
using System.Windows.Input;
using BelvoVio.Converters;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public class RvRowText : RvRowTextNoCommand
    {
        public ICommand TappedCommand
        {
            get => (ICommand)GetValue(TappedCommandProperty);
            set
            {
                // Equal values return early, avoiding a redundant change notification.
                if (Equals(TappedCommand, value))
                    return;

                SetValue(TappedCommandProperty, value);
                OnPropertyChanged(nameof(TappedCommand));
            }
        }

        /// <summary>
        /// Defaults to null, so taps do nothing until a command is bound.
        /// </summary>
        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create<RvRowText, ICommand>(p => p.TappedCommand, null, BindingMode.OneWay);

        public RvRowText()
        {
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async o =>
                {
                    // A missing command counts as not executable, and null is always the
                    // parameter.
                    if (TappedCommand?.CanExecute(null) ?? false)
                    {
                        // Both 50 ms scales are awaited, so the feedback finishes before Execute
                        // runs.
                        await this.ScaleTo(.95, 50, Easing.CubicOut);
                        await this.ScaleTo(1, 50, Easing.CubicIn);
                        TappedCommand.Execute(null);
                    }
                })
            });

            ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Auto
            });
            var forwardArrowLabel = new Label
            {
                TextColor = AppConst.SelectedRed,
                BindingContext = this,
                Text = ">"
            };
            forwardArrowLabel.SetBinding<RvRowText>(IsVisibleProperty, p => p.TitleText, BindingMode.Default, new NullToBoolConverter());
            forwardArrowLabel.HorizontalOptions = LayoutOptions.End;
            forwardArrowLabel.VerticalOptions = LayoutOptions.Center;
            forwardArrowLabel.SetValue(Grid.ColumnProperty, 3);
            Children.Add(forwardArrowLabel);
        }
    }
}
