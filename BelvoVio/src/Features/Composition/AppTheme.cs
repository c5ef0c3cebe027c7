/*
 * Holds the app's shared styling in static, settable properties. Text styles pair a Xamarin.Forms
 * Font with either one color or separate foreground and background colors. Nothing here assigns
 * values, so each style object stays null until set.
 */
using Xamarin.Forms;

namespace BelvoVio.Features.Composition
{
    public class FontAndColor
    {
        public Font Font { get; set; }
        public Color Color { get; set; }
    }
    public class FontAndFBColor
    {
        public Font Font { get; set; }
        public Color Foreground { get; set; }
        public Color Background { get; set; }
    }

    public class AppTheme
    {
        public static FontAndColor DefaultText { get; set; }
        public static FontAndFBColor TitleText { get; set; }
        public static FontAndFBColor HeaderText { get; set; }
        public static FontAndFBColor InfoText { get; set; }
        public static FontAndFBColor Email { get; set; }
        public static FontAndFBColor Buttons { get; set; }
        public static Color SeperatorColor { get; set; }
        public static Color ErrorColor { get; set; }
    }
}
