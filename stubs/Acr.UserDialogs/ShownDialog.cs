// Stand-in for Acr.UserDialogs (not served by any registry): an open dialog as a text-screen
// device sees it (see UserDialogs.cs for how a device shows and answers dialogs).
using System;
using System.Collections.Generic;
using System.Threading;

namespace Acr.UserDialogs
{
    public enum DialogKind
    {
        Alert,
        Confirm,
        Prompt,
        Toast,
        Loading
    }

    public class ShownDialog : IDisposable
    {
        private readonly Action<int, string> _onPress;
        private Timer _timer;

        internal ShownDialog(DialogKind kind, string title, string message, string[] buttons, Action<int, string> onPress)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Buttons = buttons;
            _onPress = onPress;
        }

        public DialogKind Kind { get; }
        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }
        /// <summary>The text box of a Prompt; null for the other kinds.</summary>
        public string Input { get; set; }

        /// <summary>
        /// Closes the dialog and runs its action for the button at this index. A dialog already
        /// closed ignores the press.
        /// </summary>
        public void Press(int button)
        {
            if (button < 0 || button >= Buttons.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(button), $"The dialog has {Buttons.Count} button(s)");
            }
            if (Close())
            {
                _onPress(button, Input);
            }
        }

        /// <summary>Closes the dialog without running its action.</summary>
        public void Dispose()
        {
            Close();
        }

        internal void CloseAfter(TimeSpan duration)
        {
            _timer = new Timer(_ => Close(), null, duration, Timeout.InfiniteTimeSpan);
        }

        private bool Close()
        {
            _timer?.Dispose();
            return UserDialogs.Close(this);
        }
    }
}
