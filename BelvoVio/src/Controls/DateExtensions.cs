/*
 * Extension methods on DateTime for calendar arithmetic: finding a named weekday in the same
 * Monday-to-Sunday week as a date, the first and last day of a month, the number of weekdays in a
 * month, and relabelling a date as UTC midnight. GetDayInWeekFor compares days through
 * AsDayOfWeek, which maps System.DayOfWeek onto the Monday-first enum below.
 */
using System;
using System.Linq;

namespace BelvoVio.Controls
{
    public static class DateExtensions
    {
        /// <summary>
        /// Ordered Monday first, so Sunday compares greatest and a week runs Monday to Sunday,
        /// unlike System.DayOfWeek where Sunday is 0.
        /// </summary>
        internal enum TimesheetDaysOfWeek
        {
            Monday,
            Tuesday,
            Wednesday,
            Thursday,
            Friday,
            Saturday,
            Sunday
        }
        public static DateTime GetDayInWeekFor(this DateTime week, string targetDayAsString)
        {
            // Takes the first enum name that starts with the given text, ignoring case: "tu" gives
            // Tuesday, and "t" also gives Tuesday because it comes before Thursday. With no match,
            // FirstOrDefault yields null and Enum.Parse throws.
            var targetDay = (TimesheetDaysOfWeek)Enum.Parse(typeof(TimesheetDaysOfWeek),
                Enum.GetNames(typeof(TimesheetDaysOfWeek)).FirstOrDefault(d =>
                    d.StartsWith(targetDayAsString, StringComparison.OrdinalIgnoreCase)));
            var weekDay = week.DayOfWeek.AsDayOfWeek();

            // A Wednesday with target "fri" steps forward two days, and with target "mon" steps
            // back two. When the days are equal, neither loop runs.
            if (targetDay > weekDay)
            {
                while (week.DayOfWeek.AsDayOfWeek() != targetDay)
                    week = week.AddDays(1);
            }
            if (targetDay < weekDay)
            {
                while (week.DayOfWeek.AsDayOfWeek() != targetDay)
                    week = week.AddDays(-1);
            }
            return week.Date;

        }

        public static DateTime GetLastDayOfMonth(this DateTime month)
        {
            var beginningOfMonth = new DateTime(month.Year, month.Month, 1);
            // The first of the next month minus one day, so a 30-day month gives the 30th.
            // AddMonths also handles the rollover from December into the next year.
            return beginningOfMonth.AddMonths(1).AddDays(-1);
        }

        public static DateTime GetFirstDayOfMonth(this DateTime month)
        {
            return new DateTime(month.Year, month.Month, 1);
        }

        public static int GetChargeableDaysForMonth(this DateTime month)
        {
            var chargeableDays = 0;
            var beginningOfTheMonth = new DateTime(month.Year, month.Month, 1);
            var end = beginningOfTheMonth.AddMonths(1).AddDays(-1);
            // Counts only Monday to Friday. A 30-day month starting on a Monday gives 4 full weeks
            // of 20 days, plus the Monday and Tuesday of its last days, for 22.
            for (var i = beginningOfTheMonth; i <= end; i = i.AddDays(1))
            {
                if (i.DayOfWeek != DayOfWeek.Saturday && i.DayOfWeek != DayOfWeek.Sunday)
                {
                    ++chargeableDays;
                }
            }

            return chargeableDays;
        }
        
        public static DateTime LocalGraphDate(this DateTime dateWithTimezone)
        {
            // Keeps the calendar date as written, with no time-zone conversion, and stamps it as
            // UTC midnight.
            var time = new DateTimeOffset(dateWithTimezone).Date;
            return new DateTime(time.Year, time.Month, time.Day, 0, 0, 0, DateTimeKind.Utc);
        }

        internal static TimesheetDaysOfWeek AsDayOfWeek(this DayOfWeek target)
        {
            // Maps by name, which works because both enums use the same English day names.
            return (TimesheetDaysOfWeek)(Enum.Parse(typeof(TimesheetDaysOfWeek), Enum.GetName(typeof(DayOfWeek), target)));
        }
    }
}
