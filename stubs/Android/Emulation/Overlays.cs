// Stand-in device: dialogs drawn over the app (Forms alerts, action sheets and prompts, permission requests, and
// any a dialog library puts up through Overlays.Show or an Overlays.Providers entry). They take the numbers.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Android.Emulation
{
    public sealed class Overlay
    {
        public sealed class Item
        {
            public string Text;
            public bool IsInput;
            public string Value;
            public Action Tap;
            public Action<string> Typed;
        }

        Action _cancel;

        public Overlay(string title, string message)
        {
            Title = title;
            Message = message;
        }

        public string Title { get; }
        public string Message { get; }
        public List<Item> Items { get; } = new List<Item>();

        /// <summary>A button: tapping it closes the dialog, then runs the action.</summary>
        public Overlay Button(string text, Action tap)
        {
            Items.Add(new Item { Text = text, Tap = () => { Overlays.Dismiss(this); tap?.Invoke(); } });
            return this;
        }

        /// <summary>A text field, filled by "type N text".</summary>
        public Overlay Input(string placeholder, string initial)
        {
            Items.Add(new Item { Text = placeholder, IsInput = true, Value = initial });
            return this;
        }

        public Overlay OnCancel(Action cancel)
        {
            _cancel = cancel;
            return this;
        }

        public string InputValue => Items.FirstOrDefault(i => i.IsInput)?.Value;

        /// <summary>A modal dialog takes the input; a toast does not.</summary>
        public bool Modal { get; set; } = true;

        /// <summary>False for a dialog back does not close (a loading spinner).</summary>
        public bool Cancelable { get; set; } = true;

        /// <summary>Back or a tap outside: closes without a button.</summary>
        public void Cancel()
        {
            Overlays.Dismiss(this);
            _cancel?.Invoke();
        }
    }

    public static class Overlays
    {
        static readonly List<Overlay> Shown = new List<Overlay>();
        static bool _watching;

        /// <summary>Dialogs a library keeps itself (its own pending state), asked for at every screen.</summary>
        public static List<Func<IEnumerable<Overlay>>> Providers { get; } = new List<Func<IEnumerable<Overlay>>> { UserDialogsShown };

        /// <summary>Acr.UserDialogs' open dialogs. Back presses Cancel where there is one, closes an alert, and leaves loading alone.</summary>
        static IEnumerable<Overlay> UserDialogsShown()
        {
            foreach (var d in Acr.UserDialogs.UserDialogs.Shown)
            {
                var dialog = d;
                var o = new Overlay(d.Kind == Acr.UserDialogs.DialogKind.Loading ? (d.Title ?? "Loading...") : d.Title, d.Message)
                {
                    Modal = d.Kind != Acr.UserDialogs.DialogKind.Toast,
                    Cancelable = d.Kind != Acr.UserDialogs.DialogKind.Loading,
                };
                if (d.Kind == Acr.UserDialogs.DialogKind.Prompt)
                    o.Items.Add(new Overlay.Item { IsInput = true, Text = "", Value = d.Input, Typed = v => dialog.Input = v });
                for (var i = 0; i < d.Buttons.Count; i++)
                {
                    var index = i;
                    o.Items.Add(new Overlay.Item { Text = d.Buttons[i], Tap = () => dialog.Press(index) });
                }
                o.OnCancel(() =>
                {
                    if (dialog.Kind == Acr.UserDialogs.DialogKind.Confirm || dialog.Kind == Acr.UserDialogs.DialogKind.Prompt) dialog.Press(1);
                    else dialog.Dispose();
                });
                yield return o;
            }
        }

        public static void Show(Overlay overlay)
        {
            lock (Shown) Shown.Add(overlay);
        }

        internal static void Clear()
        {
            lock (Shown) Shown.Clear();
        }

        public static void Dismiss(Overlay overlay)
        {
            lock (Shown) Shown.Remove(overlay);
        }

        /// <summary>All dialogs on screen, oldest first; the last one is on top.</summary>
        public static IReadOnlyList<Overlay> All
        {
            get
            {
                List<Overlay> all;
                lock (Shown) all = Shown.ToList();
                foreach (var p in Providers.ToList()) all.AddRange(p() ?? Enumerable.Empty<Overlay>());
                return all;
            }
        }

        /// <summary>The modal dialog on top, if any.</summary>
        public static Overlay Top => All.LastOrDefault(o => o.Modal);

        /// <summary>Page.DisplayAlert, DisplayActionSheet and DisplayPromptAsync, as the Android platform shows them.</summary>
        internal static void WatchFormsAlerts()
        {
            if (_watching) return;
            _watching = true;
            var owner = new object();
            MessagingCenter.Subscribe<Page, AlertArguments>(owner, "Xamarin.SendAlert", (page, a) =>
            {
                var o = new Overlay(a.Title, a.Message).OnCancel(() => a.SetResult(false));
                if (a.Cancel != null) o.Button(a.Cancel, () => a.SetResult(false));
                if (a.Accept != null) o.Button(a.Accept, () => a.SetResult(true));
                Show(o);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(owner, "Xamarin.ShowActionSheet", (page, a) =>
            {
                var o = new Overlay(a.Title, null).OnCancel(() => a.SetResult(a.Cancel));
                foreach (var b in a.Buttons ?? Enumerable.Empty<string>()) o.Button(b, () => a.SetResult(b));
                if (a.Destruction != null) o.Button(a.Destruction, () => a.SetResult(a.Destruction));
                if (a.Cancel != null) o.Button(a.Cancel, () => a.SetResult(a.Cancel));
                Show(o);
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(owner, "Xamarin.SendPrompt", (page, a) =>
            {
                Overlay o = null;
                o = new Overlay(a.Title, a.Message).Input(a.Placeholder, a.InitialValue).OnCancel(() => a.SetResult(null));
                o.Button(a.Cancel, () => a.SetResult(null));
                o.Button(a.Accept, () => a.SetResult(o.InputValue));
                Show(o);
            });
        }
    }
}
