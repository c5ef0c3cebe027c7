// Stand-in for Xam.Plugins.Forms.RoundedBoxView (not served by any registry): only the members
// the app calls. The corner radius is handed to Xamarin.Forms' own BoxView.CornerRadius, which
// BoxView renderers draw.
using Xamarin.Forms;

namespace RoundedBoxView.Forms.Plugin.Abstractions
{
    public class RoundedBoxView : BoxView
    {
        public new static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(RoundedBoxView), 0.0,
                                    propertyChanged: (bindable, oldValue, newValue) =>
                                        bindable.SetValue(BoxView.CornerRadiusProperty, new CornerRadius((double)newValue)));

        public new double CornerRadius
        {
            get { return (double)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
    }
}
