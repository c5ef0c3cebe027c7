/*
 * Derives the minutes in one recording unit from units per hour by integer division, e.g. 4 gives
 * 15.
 */
using BelvoVio.GraphQL.Settings;

namespace BelvoVio.Features.Timesheet
{
    public static class RvTimeRecordingSettingsExtensions
    {
        public static int MinutesInUnit(this SettingsProvider settings)
        {
            return 60 / settings.UnitsPerHour;
        }
    }
}
