/*
 * Which activities to offer: matter ones, non-matter ones, or all.
 */
namespace BelvoVio.Features.Timesheet.Timeslip
{
    public enum ActivitySelectionType
    {
        Matter,
        NonMatter,
        All
    }
}
