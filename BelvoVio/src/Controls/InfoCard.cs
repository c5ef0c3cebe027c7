/*
 * Builds, in code, a two-row grid of labels with the title above the value, each bound to the
 * card's own properties. The value label's font size is set once in the constructor and again
 * whenever SmallText changes.
 */
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// Figure card: a small bold title above its value. SmallText shows the value at the title's
    /// size instead of the large size, for values that are words rather than amounts.
    /// </summary>
    public class InfoCard : Grid
    {
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create<InfoCard, string>(p => p.TitleText, null);

        public static readonly BindableProperty TextProperty = BindableProperty.Create<InfoCard, string>(p => p.Text, null);

        /// <summary>
        /// Colours only the value label; the title keeps the colour its style gives it.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create<InfoCard, Color>(p => p.TextColor, Color.Black);

        /// <summary>
        /// Resizes the value label when SmallText changes. The default false raises no change, so
        /// the constructor sizes the label itself.
        /// </summary>
        public static readonly BindableProperty SmallTextProperty = BindableProperty.Create<InfoCard, bool>(p => p.SmallText, false, propertyChanged: (b, o, n) => ((InfoCard) b).SizeValue());

        private readonly Label _value;

        public string TitleText
        {
            get => (string) GetValue(TitleTextProperty);
            set => SetValue(TitleTextProperty, value);
        }

        public string Text
        {
            get => (string) GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color) GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public bool SmallText
        {
            get => (bool) GetValue(SmallTextProperty);
            set => SetValue(SmallTextProperty, value);
        }

        public InfoCard()
        {
            // Both rows are auto: row 0 holds the title and row 1 the value, each as tall as its
            // text.
            RowDefinitions.Add(new RowDefinition {Height = GridLength.Auto});
            RowDefinitions.Add(new RowDefinition {Height = GridLength.Auto});

            // Bindings resolve against this card's own properties, not an inherited context.
            var title = new Label {BindingContext = this, Style = AppConst.Bold, FontAttributes = FontAttributes.Bold};
            // The title is always the small named size, whatever SmallText says.
            title.FontSize = Device.GetNamedSize(NamedSize.Small, title);
            title.SetBinding(Label.TextProperty, nameof(TitleText));
            Children.Add(title, 0, 0);

            _value = new Label {BindingContext = this};
            _value.SetBinding(Label.TextProperty, nameof(Text));
            _value.SetBinding(Label.TextColorProperty, nameof(TextColor));
            // Has to come after _value is created, because SizeValue writes to it.
            SizeValue();
            Children.Add(_value, 0, 1);
        }

        private void SizeValue()
        {
            // true gives the small named size, which matches the title; false gives the large
            // size.
            _value.FontSize = Device.GetNamedSize(SmallText ? NamedSize.Small : NamedSize.Large, _value);
        }
    }
}
