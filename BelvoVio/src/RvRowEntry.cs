/*
 * Lays out a labelled, editable field as a two-column grid: an auto-width title, a value entry
 * filling the rest, and an error line beneath both. The three child views bind to the row's own
 * bindable properties, so callers set or bind TitleText, ValueText, IsPassword, ErrorText and
 * EditCompleted on the row alone. IsNumeric is not bound. It is applied in OnPropertyChanged,
 * which finds the entry by its position among Children.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace BelvoVio
{
    /// <summary>
    /// Single row: the title in column 0 and an editable value in column 1. ValueText binds
    /// two-way, so what the user types reaches the page model. IsPassword masks the text and
    /// IsNumeric brings up the numeric keyboard.
    /// </summary>
    public class RvRowEntry : Grid
    {
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create<RvRowEntry, string>(p => p.TitleText, null);

        /// <summary>
        /// Two-way by default, so a binding on ValueText carries typed text back to the source
        /// without naming a mode.
        /// </summary>
        public static readonly BindableProperty ValueTextProperty = BindableProperty.Create<RvRowEntry, string>(p => p.ValueText, null, BindingMode.TwoWay);

        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create<RvRowEntry, bool>(p => p.IsPassword, false);

        public static readonly BindableProperty IsNumericProperty = BindableProperty.Create<RvRowEntry, bool>(p => p.IsNumeric, false);

        /// <summary>
        /// Defaults to null. Both entry handlers use a null-conditional call, so editing works with
        /// no command bound.
        /// </summary>
        public static readonly BindableProperty EditCompletedProperty = BindableProperty.Create<RvRowEntry, ICommand>(p => p.EditCompleted, null);

        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create<RvRowEntry, string>(p => p.ErrorText, null);

        public string TitleText
        {
            get => (string) GetValue(TitleTextProperty);
            set => SetValue(TitleTextProperty, value);
        }

        public string ValueText
        {
            get => (string) GetValue(ValueTextProperty);
            set => SetValue(ValueTextProperty, value);
        }

        public bool IsPassword
        {
            get => (bool) GetValue(IsPasswordProperty);
            set => SetValue(IsPasswordProperty, value);
        }

        public bool IsNumeric
        {
            get => (bool) GetValue(IsNumericProperty);
            set => SetValue(IsNumericProperty, value);
        }

        /// <summary>
        /// Runs with the entered text when the user finishes editing (return key or leaving the entry).
        /// </summary>
        public ICommand EditCompleted
        {
            get => (ICommand) GetValue(EditCompletedProperty);
            set => SetValue(EditCompletedProperty, value);
        }

        /// <summary>
        /// Shown under the row while it is not empty.
        /// </summary>
        public string ErrorText
        {
            get => (string) GetValue(ErrorTextProperty);
            set => SetValue(ErrorTextProperty, value);
        }

        public RvRowEntry()
        {
            // Sets ten units of horizontal padding and none vertically.
            Padding = new Thickness(10, 0);

            // The title column sizes to its text and the star column gives the entry all remaining
            // width.
            ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Auto});
            ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});

            // Bindings resolve against this row's own properties, not an inherited context.
            var title = new Label {BindingContext = this, VerticalOptions = LayoutOptions.Center};
            title.SetBinding(Label.TextProperty, nameof(TitleText));
            Children.Add(title);

            // End alignment puts the value text against the row's right edge, away from the title.
            var entry = new Entry {BindingContext = this, HorizontalTextAlignment = TextAlignment.End};
            // Binds both ways so the entry and ValueText stay in step in either direction.
            entry.SetBinding(Entry.TextProperty, nameof(ValueText), BindingMode.TwoWay);
            entry.SetBinding(Entry.IsPasswordProperty, nameof(IsPassword));
            // Column 1 is the star column. The title has no column set, so it stays in column 0.
            entry.SetValue(ColumnProperty, 1);
            // Both Completed and Unfocused run EditCompleted with the current ValueText. The
            // command sees the value whichever way editing ends, and pressing return and then
            // leaving the field calls it once for each event.
            entry.Completed += (s, e) => EditCompleted?.Execute(ValueText);
            entry.Unfocused += (s, e) => EditCompleted?.Execute(ValueText);
            // Copies the entry's focus onto the row's own focus state, so the row reports as
            // focused while its entry has focus.
            entry.Focused += (s, e) => SetValue(IsFocusedPropertyKey, true);
            entry.Unfocused += (s, e) => SetValue(IsFocusedPropertyKey, false);
            Children.Add(entry);

            var error = new Label {BindingContext = this, TextColor = Color.Red, FontSize = 12};
            error.SetBinding(Label.TextProperty, nameof(ErrorText));
            // The converter ties visibility to the text, so null or empty ErrorText hides the line
            // and takes it out of layout.
            error.SetBinding(IsVisibleProperty, nameof(ErrorText), converter: new ErrorShownConverter());
            // Row 1 spanning both columns puts the error under the title and value together.
            error.SetValue(RowProperty, 1);
            error.SetValue(ColumnSpanProperty, 2);
            Children.Add(error);
        }

        /// <summary>
        /// The base call comes first so normal change notification still runs before the keyboard
        /// is adjusted.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Runs only when IsNumeric changes. A row left at false keeps the entry's own
            // keyboard, which is Keyboard.Default.
            if (propertyName == nameof(IsNumeric))
            {
                ((Entry) Children[1]).Keyboard = IsNumeric ? Keyboard.Numeric : Keyboard.Default;
            }
        }

        /// <summary>
        /// Maps ErrorText to a bool for IsVisible.
        /// </summary>
        private class ErrorShownConverter : IValueConverter
        {
            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // A non-string value becomes null through the as cast. For example, "Required"
                // gives true, while "", null or a number gives false.
                return !string.IsNullOrEmpty(value as string);
            }

            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // The visibility binding only flows from ErrorText to IsVisible, so nothing
                // converts back.
                throw new System.NotSupportedException();
            }
        }
    }
}
