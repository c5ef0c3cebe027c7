/*
 * A label subclass whose text and background colours are copied once, at construction, from the
 * theme's header style.
 */
using BelvoVio.Features.Composition;

namespace BelvoVio.Controls
{
    public class RvHeader : RvLabel
    {
        public RvHeader()
        {
            TextColor = AppTheme.HeaderText.Foreground;
            BackgroundColor = AppTheme.HeaderText.Background;
        }
    }
}
