/*
 * Adds three bindable settings to the stock editor. Only IsExpandable changes behaviour here, by
 * switching the editor's AutoSize between growing with its text and staying fixed.
 */
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// An editor for chat-style input: it grows with its text up to MaxLines lines when
    /// IsExpandable, and the platform draws it with rounded corners when HasRoundedCorner.
    /// </summary>
    public class ExtendedEditorControl : Editor
    {
        /// <summary>
        /// The callback runs only when the value changes, so the default false leaves AutoSize as
        /// the editor had it until IsExpandable is set. true gives TextChanges and false gives
        /// Disabled.
        /// </summary>
        public static readonly BindableProperty IsExpandableProperty =
            BindableProperty.Create(nameof(IsExpandable), typeof(bool), typeof(ExtendedEditorControl), false,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((Editor)bindable).AutoSize = (bool)newValue ? EditorAutoSizeOption.TextChanges : EditorAutoSizeOption.Disabled);

        public static readonly BindableProperty HasRoundedCornerProperty =
            BindableProperty.Create(nameof(HasRoundedCorner), typeof(bool), typeof(ExtendedEditorControl), false);

        /// <summary>
        /// Defaults to 5. This class stores the value but applies no limit itself.
        /// </summary>
        public static readonly BindableProperty MaxLinesProperty =
            BindableProperty.Create(nameof(MaxLines), typeof(int), typeof(ExtendedEditorControl), 5);

        public bool IsExpandable
        {
            get { return (bool)GetValue(IsExpandableProperty); }
            set { SetValue(IsExpandableProperty, value); }
        }

        public bool HasRoundedCorner
        {
            get { return (bool)GetValue(HasRoundedCornerProperty); }
            set { SetValue(HasRoundedCornerProperty, value); }
        }

        public int MaxLines
        {
            get { return (int)GetValue(MaxLinesProperty); }
            set { SetValue(MaxLinesProperty, value); }
        }
    }
}
