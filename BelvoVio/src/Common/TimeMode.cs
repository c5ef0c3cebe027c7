/*
 * Whether time is entered as a duration, as units, or both.
 */
namespace BelvoVio.Common
{
    public enum TimeMode
    {
        Duration,
        Units,
        Both
    }
}
