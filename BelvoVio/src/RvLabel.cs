/*
 * Turns a Xamarin.Forms Label into a tap target. The constructor adds one tap recognizer whose
 * command calls OnTapped, and OnTapped runs TappedCommand. Both bindable properties default to
 * null, so a label with no bound command ignores taps.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace BelvoVio
{
    /// <summary>
    /// A label that can be tapped: while enabled, a tap runs TappedCommand with
    /// TappedCommandParameter.
    /// </summary>
    public class RvLabel : Label
    {
        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(RvLabel));

        public static readonly BindableProperty TappedCommandParameterProperty =
            BindableProperty.Create(nameof(TappedCommandParameter), typeof(object), typeof(RvLabel));

        public ICommand TappedCommand
        {
            get { return (ICommand)GetValue(TappedCommandProperty); }
            set { SetValue(TappedCommandProperty, value); }
        }

        public object TappedCommandParameter
        {
            get { return GetValue(TappedCommandParameterProperty); }
            set { SetValue(TappedCommandParameterProperty, value); }
        }

        public RvLabel()
        {
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnTapped) });
        }

        private void OnTapped()
        {
            // The recognizer still fires on a disabled label, so this check is what makes a
            // disabled label drop taps.
            if (!IsEnabled) return;

            var command = TappedCommand;
            // CanExecute is asked first with the same parameter, so a command that refuses never
            // gets Execute. A null command is skipped.
            if (command != null && command.CanExecute(TappedCommandParameter))
            {
                command.Execute(TappedCommandParameter);
            }
        }
    }
}
