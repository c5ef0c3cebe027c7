// Stand-in for Acr.UserDialogs (not served by any registry): only the members the app calls,
// plus the open-dialog list a text-screen device needs.
//
// How a device shows and answers dialogs: UserDialogs.Shown lists the dialogs open now, oldest
// first (the last is on top), and UserDialogs.Changed fires whenever one opens or closes. Each
// ShownDialog has Kind, Title, Message, Buttons (Alert: [OK]; Confirm and Prompt: [OK, Cancel];
// Toast: [its message] when it has a tap action, else none; Loading: none) and, for a Prompt,
// Input (the text box). Press(i) closes the dialog and runs its action with button i (a Prompt
// passes Input). Toasts close by themselves after their Duration (Changed then fires on a timer
// thread); HideLoading closes the overlay.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        private static readonly List<ShownDialog> _shown = new List<ShownDialog>();

        public static IUserDialogs Instance { get; set; } = new UserDialogsImpl();

        /// <summary>The dialogs open now, oldest first.</summary>
        public static IReadOnlyList<ShownDialog> Shown
        {
            get { lock (_shown) { return _shown.ToArray(); } }
        }

        /// <summary>Fires after a dialog opens or closes.</summary>
        public static event Action Changed;

        internal static ShownDialog Open(ShownDialog dialog)
        {
            lock (_shown) { _shown.Add(dialog); }
            Changed?.Invoke();
            return dialog;
        }

        internal static bool Close(ShownDialog dialog)
        {
            bool removed;
            lock (_shown) { removed = _shown.Remove(dialog); }
            if (removed)
            {
                Changed?.Invoke();
            }
            return removed;
        }

        private class UserDialogsImpl : IUserDialogs
        {
            public IDisposable Alert(AlertConfig config)
            {
                return Open(new ShownDialog(DialogKind.Alert, config.Title, config.Message, new[] { config.OkText },
                                            (button, input) => config.OnAction?.Invoke()));
            }

            public IDisposable Alert(string message, string title = null, string okText = null)
            {
                return Alert(new AlertConfig { Message = message, Title = title, OkText = okText ?? new AlertConfig().OkText });
            }

            public IDisposable Confirm(ConfirmConfig config)
            {
                return Open(new ShownDialog(DialogKind.Confirm, config.Title, config.Message, new[] { config.OkText, config.CancelText },
                                            (button, input) => config.OnAction?.Invoke(button == 0)));
            }

            public IDisposable Prompt(PromptConfig config)
            {
                return Open(new ShownDialog(DialogKind.Prompt, config.Title, config.Message, new[] { config.OkText, config.CancelText },
                                            (button, input) => config.OnAction?.Invoke(new PromptResult(button == 0, input))) { Input = "" });
            }

            public IDisposable Toast(ToastConfig config)
            {
                var toast = new ShownDialog(DialogKind.Toast, null, config.Message,
                                            config.Action == null ? new string[0] : new[] { config.Message },
                                            (button, input) => config.Action(config));
                toast.CloseAfter(config.Duration);
                return Open(toast);
            }

            public void ShowLoading(string title = null)
            {
                HideLoading();
                Open(new ShownDialog(DialogKind.Loading, title, null, new string[0], null));
            }

            public void HideLoading()
            {
                foreach (var dialog in Shown)
                {
                    if (dialog.Kind == DialogKind.Loading)
                    {
                        dialog.Dispose();
                    }
                }
            }
        }
    }
}
