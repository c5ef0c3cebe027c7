/*
 * Supplies the app's Xamarin.Forms colour palette, named styles for menus, login, buttons, cells
 * and cards, and layout sizes. Pages read these members instead of building their own colours and
 * styles.
 */
using Xamarin.Forms;

namespace BelvoVio
{
    public interface IAppTheme
    {
        Color BackgroundLightLighest { get; }
        Color BackgroundLightLight { get; }
        Color BackgroundLight { get; }
        Color SubTitleColor { get; }
        Color AppGreen { get; }
        Color AppBlue { get; }
        Color AppYellow { get; }
        Color AppOrange { get; }
        Color AppRed { get; }
        Color AppLime { get; }
        Color KeylineColor { get; }
        Color HighlightColor { get; }
        Color SilverColor { get; }
        Color PageLightBackgroundColor { get; }
        Color SwitchTintColor { get; }
        Color SearchBarBackgroundColor { get; }

        Style MainMenuStyle { get; }
        Style LoginFieldLabel { get; }
        Style LoginButton { get; }
        Style ButtonStyle { get; }
        Style CellRow { get; }
        Style CellDivider { get; }
        Style CardFrame { get; }
        /// <summary>
        /// DividerHeight and RowHeight are GridLength values for grid definitions; the members
        /// named with Int below are typed double, not int.
        /// </summary>
        GridLength DividerHeight { get; }
        GridLength RowHeight { get; }
        double DividerHeightInt { get; }
        double RowHeightInt { get; }
        /// <summary>
        /// Also a double, like the two sizes above it.
        /// </summary>
        double MassiveFont { get; }
    }
}
