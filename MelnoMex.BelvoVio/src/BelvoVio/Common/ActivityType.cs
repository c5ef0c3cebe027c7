/*
 * Kinds of activity; DateRange is the one that makes MenuButton choose MenuButtonType.DateRange.
 */
namespace BelvoVio.Common
{
    public enum ActivityType
    {
        Activity,
        Phone,
        Timer,
        NewActivity,
        DateRange,
        Draft,
        Timeslip,
        Dictation
    }
}
