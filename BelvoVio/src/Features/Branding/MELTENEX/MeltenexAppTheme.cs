/*
 * Sets the MELTENEX fonts and colours by writing new values into static properties of AppTheme and
 * of the week summary Theme, which the using static import brings into scope.
 * MeltenexBrandingModule calls Apply at the start of its Load, before it registers any types, so
 * these values replace whatever those properties held before.
 */
using BelvoVio.Features.Composition;
using BelvoVio.Features.Settings;
using Xamarin.Forms;
using static BelvoVio.Features.Timesheet.WeekBrowser.WeekSummary;

namespace BelvoVio.Features.Branding.MELTENEX
{
    /// <summary>
    /// Fonts and colours for the MELTENEX brand, written into the shared AppTheme and week summary
    /// Theme statics.
    /// </summary>
    public static class MeltenexAppTheme
    {
        public static void Apply()
        {
            // Every text style uses the one Montserrat-Light font name, with sizes from 12 for
            // body text up to 30 for titles.
            var defaultTextColor = Color.FromHex("#565a5c");
            var fontName = "Montserrat-Light";
            var blueishGray = Color.FromHex("#8c8c8c");

            AppTheme.DefaultText = new FontAndColor
            {
                Font = Font.OfSize(fontName, 12),
                Color = defaultTextColor
            };

            AppTheme.TitleText = new FontAndFBColor
            {
                Font = Font.OfSize(fontName, 30),
                Foreground = Color.White,
                Background = blueishGray
            };
            AppTheme.HeaderText = new FontAndFBColor
            {
                Font = Font.OfSize(fontName, 18),
                Foreground = defaultTextColor,
                Background = Color.White
            };
            AppTheme.InfoText = new FontAndFBColor
            {
                Font = Font.OfSize(fontName, 12),
                Foreground = defaultTextColor,
                Background = Color.White
            };

            AppTheme.SeperatorColor = blueishGray;
            AppTheme.ErrorColor = Color.Maroon;
            // Must stay after the DefaultText assignment, because the button font is read back
            // from AppTheme.DefaultText.Font.
            AppTheme.Buttons = new FontAndFBColor
            {
                Font = AppTheme.DefaultText.Font,
                Foreground = defaultTextColor,
                Background = Color.FromHex("#d3dadd")
            };

            // One size-15 font is shared by the error, current and other day styles, while
            // Foreground builds its own font of the same size.
            var textFont = Font.OfSize(fontName, 15);
            Theme.ErrorDay = new FontAndColor
            {
                Font = textFont,
                Color = Color.FromHex("#d62424")
            };
            Theme.CurrentDay = new FontAndColor
            {
                Font = textFont,
                Color = Color.FromHex("#d3dadd")
            };
            Theme.Foreground = new FontAndColor
            {
                Font = Font.OfSize(fontName, 15),
                Color = defaultTextColor
            };
            Theme.OtherDays = new FontAndColor
            {
                Font = textFont,
                Color = Color.White
            };

            // Only the foreground and font are set, so the email style's Background stays at its
            // default value.
            AppTheme.Email = new FontAndFBColor
            {
                Foreground = AppConst.NiceBlue,
                Font = Font.OfSize(fontName, 14)
            };
        }
    }
}
