/*
 * Treats two day entries as equal when their dates share the same day of the month, ignoring month
 * and year, so 3 March and 3 April match.
 */
using System.Collections.Generic;

namespace BelvoVio.Features.Timesheet.WeekBrowser
{
    public class SameDayComparer : IEqualityComparer<BrowseWeekPageModel.TimeslipForDayInfo>
    {
        public bool Equals(BrowseWeekPageModel.TimeslipForDayInfo x, BrowseWeekPageModel.TimeslipForDayInfo y)
        {
            return x.DayDate.Date.Day == y.DayDate.Date.Day;
        }

        /// <summary>
        /// Hashes the same day number that Equals compares, which keeps the two methods consistent.
        /// </summary>
        public int GetHashCode(BrowseWeekPageModel.TimeslipForDayInfo obj)
        {
            return obj.DayDate.Day;
        }
    }
}
