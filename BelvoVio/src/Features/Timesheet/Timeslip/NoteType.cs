/*
 * Which note text to offer: recent notes or standard ones.
 */
namespace BelvoVio.Features.Timesheet.Timeslip
{
    public enum NoteType
    {
        Recent,
        Standard
    }
}
