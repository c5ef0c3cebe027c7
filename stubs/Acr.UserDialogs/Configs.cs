// Stand-in for Acr.UserDialogs (not served by any registry): only the members the app calls.
using System;

namespace Acr.UserDialogs
{
    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        /// <summary>Runs when the user taps OK.</summary>
        public Action OnAction { get; set; }

        public AlertConfig SetTitle(string title) { Title = title; return this; }
        public AlertConfig SetMessage(string message) { Message = message; return this; }
        public AlertConfig SetOkText(string okText) { OkText = okText; return this; }
        public AlertConfig SetAction(Action action) { OnAction = action; return this; }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        /// <summary>Gets true for OK, false for Cancel.</summary>
        public Action<bool> OnAction { get; set; }
    }

    public class PromptConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public Action<PromptResult> OnAction { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        /// <summary>True when OK was tapped.</summary>
        public bool Ok { get; }
        /// <summary>The text in the box when a button was tapped, on Cancel too.</summary>
        public string Text { get; }
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; }
        /// <summary>How long the toast stays before it closes by itself.</summary>
        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(2.5);
        /// <summary>Runs, with this config, when the user taps the toast; the toast then closes.</summary>
        public Action<ToastConfig> Action { get; set; }

        public ToastConfig SetDuration(TimeSpan duration) { Duration = duration; return this; }
        public ToastConfig SetAction(Action<ToastConfig> action) { Action = action; return this; }
    }
}
