// Stand-in for Acr.UserDialogs (not served by any registry): only the members the app calls.
using System;

namespace Acr.UserDialogs
{
    /// <summary>
    /// Modal dialogs, toasts and the loading overlay. Each call opens a ShownDialog (see
    /// UserDialogs.Shown); the returned IDisposable closes it without running its action.
    /// </summary>
    public interface IUserDialogs
    {
        IDisposable Alert(AlertConfig config);
        IDisposable Alert(string message, string title = null, string okText = null);
        IDisposable Confirm(ConfirmConfig config);
        IDisposable Prompt(PromptConfig config);
        IDisposable Toast(ToastConfig config);
        void ShowLoading(string title = null);
        void HideLoading();
    }
}
