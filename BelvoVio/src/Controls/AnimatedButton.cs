/*
 * Wraps any content so that a tap raises Pressed, then runs the command, then plays a
 * shrink-and-restore animation. The tap recognizer added in the constructor is the only way in,
 * and it calls OnTapped.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// Any content made tappable: a tap plays a short press animation, raises Pressed and runs
    /// Command (with CommandParameter) when it can execute.
    /// </summary>
    public class AnimatedButton : ContentView
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(AnimatedButton));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(AnimatedButton));

        public event EventHandler Pressed;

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

        public AnimatedButton()
        {
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnTapped) });
        }

        private async void OnTapped()
        {
            Pressed?.Invoke(this, EventArgs.Empty);

            // A command that cannot execute is skipped, but Pressed has already fired and the
            // animation still plays.
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }

            // The scale drops to 95% over 50 ms and returns over another 50 ms. The method is
            // async void, so the tap handler returns before the animation ends.
            await this.ScaleTo(0.95, 50);
            await this.ScaleTo(1, 50);
        }
    }
}
