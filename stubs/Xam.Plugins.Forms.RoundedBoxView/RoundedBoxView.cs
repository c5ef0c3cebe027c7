// Stand-in for Xam.Plugins.Forms.RoundedBoxView (not served by any registry): only the members
// the app calls. The corner radius is Xamarin.Forms' own BoxView.CornerRadius (a second property of
// that name would make XAML's lookup ambiguous), which BoxView renderers draw; the border thickness
// and colour are kept for the platform renderers.
using Xamarin.Forms;

namespace RoundedBoxView.Forms.Plugin.Abstractions
{
    public class RoundedBoxView : BoxView
    {
        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(int), typeof(RoundedBoxView), 0);

        public int BorderThickness
        {
            get { return (int)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(RoundedBoxView), Color.Transparent);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }
    }
}
