/*
 * Shows a single centred icon chosen by the string Source. On Windows it builds a plain Image and
 * registers no reaction to Foreground, so colour changes do not rebuild it. On other platforms it
 * builds a RecolouredIcon carrying both Source and Foreground, and rebuilds it when either one
 * changes. Each rebuild clears the children first, leaving exactly one icon.
 */
using System;
using MelnoMex.Common.Client.Reactive;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
  public class IconView : Grid
    {
        public static readonly BindableProperty ForegroundProperty =
            BindableProperty.Create(nameof(Foreground), typeof(Color), typeof(IconView), default(Color));

        public static readonly BindableProperty SourceProperty =
        BindableProperty.Create(nameof(Source), typeof(string), typeof(IconView));

        public Color Foreground
        {
            get { return (Color) GetValue(ForegroundProperty); }
            set
            {
                if (Foreground == value)
                {
                    return;
                }
                SetValue(ForegroundProperty, value);
                OnPropertyChanged(nameof(Foreground));
            }
        }

        public string Source
        {
            get { return (string) GetValue(SourceProperty); }
            set
            {
                // A Source that differs only in letter case is not stored through this setter.
                if (string.Equals(Source, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                SetValue(SourceProperty, value);
                OnPropertyChanged(nameof(Source));
            }
        }

        public IconView()
        {
            if (Device.OS == TargetPlatform.Windows)
            {
                this.OnReactionTo(s => s.Source)
                    .UpdateUIWith(s =>
                    {
                        Children.Clear();
                        // Source is passed as a string and converted by the Xamarin.Forms implicit
                        // string-to-ImageSource conversion.
                        Children.Add(new Image { Source = Source, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center});
                    })
                    .Until();
            }
            else
            {

                // Both reactions build the same view, so a change to either property yields a
                // fresh RecolouredIcon with the current values of both.
                this.OnReactionTo(s => s.Source)
                    .UpdateUIWith(s =>
                    {
                        Children.Clear();
                        Children.Add(new RecolouredIcon()
                        { Source = Source, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Foreground = Foreground });
                    })
                    .Until();

                this.OnReactionTo(s => s.Foreground)
                    .UpdateUIWith(s =>
                    {
                        Children.Clear();
                        Children.Add(new RecolouredIcon()
                        { Source = Source, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Foreground = Foreground });
                    })
                    .Until();
            }
        }
  }
}
