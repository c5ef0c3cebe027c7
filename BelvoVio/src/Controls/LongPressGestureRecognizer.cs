using System.Windows.Input;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// Content that runs Command (with CommandParameter) when it is pressed and held. The
    /// platform's renderer detects the long press and calls HandleLongPress.
    /// </summary>
    public class LongPressGestureRecognizer : ContentView
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(LongPressGestureRecognizer));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(LongPressGestureRecognizer));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public void HandleLongPress()
        {
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
