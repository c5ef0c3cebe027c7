/*
 * Extends the font-aware editor with two boolean bindable properties, ShouldFocus and AutoCap.
 * Both default to false and bind two-way, so changes made on the control flow back to the bound
 * source.
 */
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public class CustomEditor : EditorWithFont
    {
        public bool ShouldFocus
        {
            get
            {
                return (bool)GetValue(ShouldFocusProperty);
            }
            set
            {
                // The equality check and the explicit change notice apply only when code uses
                // these CLR setters. Bindings and direct SetValue calls write the bindable
                // property without passing through here.
                if (ShouldFocus != value)
                {
                    SetValue(ShouldFocusProperty, value);
                    OnPropertyChanged("ShouldFocus");
                }
            }
        }

        public bool AutoCap
        {
            get
            {
                return (bool)GetValue(AutoCapProperty);
            }
            set
            {
                if (AutoCap != value)
                {
                    SetValue(AutoCapProperty, value);
                    OnPropertyChanged("AutoCap");
                }
            }
        }

        public static BindableProperty ShouldFocusProperty =
            BindableProperty.Create("ShouldFocus", typeof(bool), typeof(CustomEditor), false, BindingMode.TwoWay);

        public static BindableProperty AutoCapProperty =
            BindableProperty.Create("AutoCap", typeof(bool), typeof(CustomEditor), false, BindingMode.TwoWay);
    }
}
