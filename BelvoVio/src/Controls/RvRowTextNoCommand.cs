/*
 * Places three bound labels in a grid whose first column stretches and whose other two columns
 * size to their text. Each label gets its column through RowLabel, which binds it to one of this
 * row's string properties, so setting a property updates its label through that binding.
 */
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// Single row: the title in column 0, an optional middle value in column 1 and the value in
    /// column 2. Subclasses may add more columns after these three.
    /// </summary>
    public class RvRowTextNoCommand : Grid
    {
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create<RvRowTextNoCommand, string>(p => p.TitleText, null);

        public static readonly BindableProperty MiddleValueTextProperty = BindableProperty.Create<RvRowTextNoCommand, string>(p => p.MiddleValueText, null);

        public static readonly BindableProperty ValueTextProperty = BindableProperty.Create<RvRowTextNoCommand, string>(p => p.ValueText, null);

        public string TitleText
        {
            get => (string) GetValue(TitleTextProperty);
            set
            {
                // string.Equals compares ordinally and treats two nulls as equal. Setting the same
                // text, or null over null, therefore returns before any notification.
                if (string.Equals(TitleText, value))
                    return;

                SetValue(TitleTextProperty, value);
                // With no argument, the name of the calling member is reported, here TitleText.
                OnPropertyChanged();
            }
        }

        public string MiddleValueText
        {
            get => (string) GetValue(MiddleValueTextProperty);
            set
            {
                if (string.Equals(MiddleValueText, value))
                    return;

                SetValue(MiddleValueTextProperty, value);
                OnPropertyChanged();
            }
        }

        public string ValueText
        {
            get => (string) GetValue(ValueTextProperty);
            set
            {
                if (string.Equals(ValueText, value))
                    return;

                SetValue(ValueTextProperty, value);
                OnPropertyChanged();
            }
        }

        public RvRowTextNoCommand()
        {
            Padding = new Thickness(10, 0);

            // Column 0 takes the leftover width; columns 1 and 2 are only as wide as their labels.
            ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});
            ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Auto});
            ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Auto});

            // The title is aligned to the start, and both value labels sit at the right edge of
            // their columns.
            Children.Add(RowLabel(nameof(TitleText), 0, LayoutOptions.Start));
            Children.Add(RowLabel(nameof(MiddleValueText), 1, LayoutOptions.End));
            Children.Add(RowLabel(nameof(ValueText), 2, LayoutOptions.End));
        }

        private Label RowLabel(string property, int column, LayoutOptions horizontal)
        {
            // Bindings resolve against this row's own properties, not an inherited context.
            var label = new Label
            {
                BindingContext = this,
                HorizontalOptions = horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            label.SetBinding(Label.TextProperty, property);
            label.SetValue(ColumnProperty, column);
            return label;
        }
    }
}
