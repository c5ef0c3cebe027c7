/*
 * Lays out a label and a switch in a two-column grid. Both are bound to this row's own properties,
 * so outside bindings on TitleText and IsToggled drive them.
 */
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// Single row: the title on the left and a switch on the right bound two-way to IsToggled.
    /// </summary>
    public class RvRowSwitchView : Grid
    {
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), typeof(RvRowSwitchView), null);

        /// <summary>
        /// Two-way by default, so a binding set on IsToggled without a mode still writes the user's
        /// toggles back to its source.
        /// </summary>
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(RvRowSwitchView), false, BindingMode.TwoWay);

        public string TitleText
        {
            get => (string) GetValue(TitleTextProperty);
            set => SetValue(TitleTextProperty, value);
        }

        public bool IsToggled
        {
            get => (bool) GetValue(IsToggledProperty);
            set => SetValue(IsToggledProperty, value);
        }

        public RvRowSwitchView()
        {
            Padding = new Thickness(10, 0);

            // The star column gives the title all the width the switch does not take; the auto
            // column sizes to fit the switch.
            ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});
            ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Auto});

            var title = new Label {BindingContext = this, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start};
            title.SetBinding(Label.TextProperty, nameof(TitleText));
            var toggle = new Switch {BindingContext = this, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End};
            // Two-way here carries a tap on the switch into IsToggled, and from there out through
            // any two-way binding on the row.
            toggle.SetBinding(Switch.IsToggledProperty, nameof(IsToggled), BindingMode.TwoWay);
            toggle.SetValue(ColumnProperty, 1);

            Children.Add(title);
            Children.Add(toggle);
        }
    }
}
