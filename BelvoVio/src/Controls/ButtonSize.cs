/*
 * Width fractions for a button, with unset when no size is chosen.
 */
namespace BelvoVio.Controls
{
    public enum ButtonSize
    {
        half,
        third,
        quarter,
        sixth,
        unset
    }
}
