/*
 * A legend entry: a 12-unit round colour dot in the left column, with a bold key label and a value
 * label sharing the right column of one fixed-height row. The Key, Value and Color bindable
 * properties feed the child controls through bindings whose BindingContext is this control, so
 * setting a property updates the matching child.
 */
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public class RvLegendWithValue : Grid
    {
        public static readonly BindableProperty KeyProperty = BindableProperty.Create<RvLegendWithValue, string>(p => p.Key, null);

        public static readonly BindableProperty ValueProperty = BindableProperty.Create<RvLegendWithValue, string>(p => p.Value, null);

        public static readonly BindableProperty ColorProperty = BindableProperty.Create<RvLegendWithValue, Color>(p => p.Color, Color.Transparent);

        public string Key
        {
            get => (string) GetValue(KeyProperty);
            // Skips the store when the text is unchanged; otherwise it stores the value and raises
            // a change notification named after this property.
            set
            {
                if (string.Equals(Key, value))
                    return;
                
                SetValue(KeyProperty, value);
                OnPropertyChanged();
            }
        }

        public string Value
        {
            get => (string) GetValue(ValueProperty);
            set
            {
                if (string.Equals(Value, value))
                    return;
                
                SetValue(ValueProperty, value);
                OnPropertyChanged();
            }
        }

        public Color Color
        {
            get => (Color) GetValue(ColorProperty);
            set
            {
                // Color is a value type, so this is a component-wise comparison and an equal
                // colour causes no notification.
                if (Color == value)
                    return;
                
                SetValue(ColorProperty, value);
                OnPropertyChanged();
            }
        }

        public RvLegendWithValue()
        {
            Padding = new Thickness(10, 0);

            ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)});
            ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)});

            // The row fits two small-font lines plus 10 units of slack; for example, a small size
            // of 14 gives a row height of 38.
            var h = 2 * Device.GetNamedSize(NamedSize.Small, new Label()) + 10;
            RowDefinitions.Add(new RowDefinition {Height = new GridLength(h)});

            // Star, 12, star rows centre the 12-unit-high dot vertically whatever the row height.
            var colorGrid = new Grid();
            colorGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Star)});
            colorGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(12)});
            colorGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Star)});
            colorGrid.SetValue(ColumnProperty, 0);

            var box = new RvBoxView();
            box.BindingContext = this;
            box.WidthRequest = 12;
            // A radius of half the 12-unit width and height makes the box a circle.
            box.CornerRadius = 6;
            box.SetBinding<RvLegendWithValue>(ColorProperty, p => p.Color);
            // Painting the background with Color is what shows the dot's colour, and it follows
            // later changes to Color.
            box.SetBinding<RvLegendWithValue>(BackgroundColorProperty, p => p.Color);
            box.SetValue(RowProperty, 1);

            colorGrid.Children.Add(box);

            var key = new Label
            {
                BindingContext = this,
                TextColor = Color.Black,
                Style = AppConst.Bold,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                BackgroundColor = Color.Transparent
            };
            // The font size is set after construction because the named size is looked up for this
            // label.
            key.FontSize = Device.GetNamedSize(NamedSize.Small, key);
            key.SetBinding<RvLegendWithValue>(Label.TextProperty, p => p.Key);
            // Key and value share column 1 and row 0; their Start and End vertical alignments
            // place the key on top and the value below.
            key.SetValue(ColumnProperty, 1);

            var value = new Label
            {
                BindingContext = this,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start,
                BackgroundColor = Color.Transparent
            };
            value.FontSize = Device.GetNamedSize(NamedSize.Small, value);
            value.SetBinding<RvLegendWithValue>(Label.TextProperty, p => p.Value);
            value.SetValue(ColumnProperty, 1);

            Children.Add(colorGrid);
            Children.Add(key);
            Children.Add(value);
        }
    }
}
