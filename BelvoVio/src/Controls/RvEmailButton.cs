/*
 * A label, built on RvLabel, that shows the address held in the bindable To property and enables
 * itself only when that text contains an @. A reaction on To, run on the UI scheduler, passes
 * every new value to ToggleEmailCommand. That method sets the text and enabled state and stores
 * the address as the tap parameter; what a tap does is left to RvLabel.
 */
using System;
using System.Reactive.Linq;
using Xamarin.Forms;
using BelvoVio.Features.Composition;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.BelvoVio.Domain;

namespace BelvoVio.Controls
{
    public class RvEmailButton : RvLabel
    {
        public static readonly BindableProperty ToProperty =
            BindableProperty.Create<RvEmailButton, string>(
                p => p.To,
                default(string),
                BindingMode.OneWay,
                null,
                null,
                null,
                null);


        public string To
        {
            get => (string) GetValue(ToProperty);
            set
            {
                if (string.Equals(To, value, StringComparison.Ordinal)) return;
                SetValue(ToProperty, value);
                OnPropertyChanged(nameof(To));
            }
        }


        public RvEmailButton()
        {
            FontFamily = AppTheme.InfoText.Font.FontFamily;

            this.OnReaction(p => p.To, scheduler: RxRvApp.UIScheduler)
                .Do(ToggleEmailCommand)
                .Until();
        }

        private void ToggleEmailCommand(string to)
        {
            Text = to;
            // A null or @-less value disables the label, and because the parameter below is set
            // only when enabled, it keeps any earlier address.
            IsEnabled = to != null && to.Contains("@");
            if (IsEnabled)
            {
                TappedCommandParameter = to;
            }
        }
    }
}
