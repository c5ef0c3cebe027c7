/*
 * Styles the native Android text box behind ExtendedEditorControl with the Montserrat font,
 * 12-unit text, a line limit, an optional rounded black border and a placeholder hint.
 * OnElementChanged applies all of this when an element attaches. OnElementPropertyChanged then
 * keeps the hint, hint colour and line limit in step with later changes.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Belvovio.Droid.Controls;
using BelvoVio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ExtendedEditorControl), typeof(MaxLineEditorRenderer))]
namespace Belvovio.Droid.Controls
{
    public class MaxLineEditorRenderer : EditorRenderer
    {
        public MaxLineEditorRenderer(Context context) : base(context)
        {

        }
        /// <summary>
        /// Holds the native background from before any border, captured once under the initial
        /// flag.
        /// </summary>
        Android.Graphics.Drawables.Drawable originalBackground;
        /// <summary>
        /// True until the first element change records originalBackground, so a later change cannot
        /// overwrite it with the border shape.
        /// </summary>
        bool initial = true;
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {

            base.OnElementChanged(e);
            Control.Typeface = Typeface.CreateFromAsset(Forms.Context.Assets, "Montserrat-Regular.ttf");
            if (Control != null)
            {
                // Starts at five lines; the element's MaxLines, and any later change, replaces this limit.
                Control.SetMaxLines(5);
                Control.TextSize = 12;
                if (initial)
                {
                    originalBackground = Control.Background;

                    initial = false;
                }
            }
            if (e.NewElement != null)
            {

                ExtendedEditorControl view = (ExtendedEditorControl)Element;

                // Overrides the five-line default above; for example, MaxLines of 3 caps the text
                // box at three lines.
                Control.SetMaxLines(view.MaxLines);

                if (view.HasRoundedCorner)
                {
                    // The border is applied only here; OnElementPropertyChanged does not react to
                    // HasRoundedCorner.
                    ApplyBorder();
                }
                //for placeholder
                if (!string.IsNullOrEmpty(view.Placeholder))
                {
                    // Only a non-empty placeholder sets the hint and its colour, so an empty one
                    // leaves the native hint as it is.
                    Control.Hint = view.Placeholder;
                    Control.SetHintTextColor(view.PlaceholderColor.ToAndroid());
                }




            }
        }
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            base.OnElementPropertyChanged(sender, e);
            ExtendedEditorControl view = (ExtendedEditorControl)Element;

            // Mirrors just three properties; any other change is left to the base renderer.
            if (Editor.PlaceholderProperty.PropertyName == e.PropertyName)
            {
                Control.Hint = view.Placeholder;
            }
            else if (Editor.PlaceholderColorProperty.PropertyName == e.PropertyName)
            {
                Control.SetHintTextColor(view.PlaceholderColor.ToAndroid());
            }
            else if (ExtendedEditorControl.MaxLinesProperty.PropertyName == e.PropertyName)
            {
                Control.SetMaxLines(view.MaxLines);
            }
        }

        void ApplyBorder()
        {
            var shape = new Android.Graphics.Drawables.GradientDrawable();
            // GradientDrawable takes the radius and the 2-wide stroke in raw pixels, and assigning
            // Background replaces the earlier drawable.
            shape.SetCornerRadius(10);
            shape.SetStroke(2, Xamarin.Forms.Color.Black.ToAndroid());
            Control.Background = shape;

        }

    }
}
