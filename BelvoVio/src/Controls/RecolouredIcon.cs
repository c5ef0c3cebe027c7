/*
 * Declares a View that only holds two bindable values, a string Source and a Foreground colour.
 * Its setters skip unchanged values and ignore letter case when comparing Source. IconView creates
 * one on each rebuild on non-Windows platforms and sets both values when it creates it.
 */
using System;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public class RecolouredIcon : View
    {
        public static readonly BindableProperty ForegroundProperty =
            BindableProperty.Create(nameof(Foreground), typeof(Color), typeof(IconView), default(Color));

        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(IconView));

        public Color Foreground
        {
            get { return (Color)GetValue(ForegroundProperty); }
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
            get { return (string)GetValue(SourceProperty); }
            set
            {
                if (string.Equals(Source, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                SetValue(SourceProperty, value);
                OnPropertyChanged(nameof(Source));
            }
        }
    }
}
