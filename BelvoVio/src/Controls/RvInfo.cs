/*
 * A label subclass that copies the theme's info text colours and font once, at construction.
 */
using BelvoVio.Features.Composition;

namespace BelvoVio.Controls
{
    public class RvInfo : RvLabel
    {
        public RvInfo()
        {
            TextColor = AppTheme.InfoText.Foreground;
            BackgroundColor = AppTheme.InfoText.Background;
            Font = AppTheme.InfoText.Font;
        }
    }
}
