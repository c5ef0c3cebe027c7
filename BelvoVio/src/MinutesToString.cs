using System;

namespace BelvoVio
{
    public class MinutesToString
    {
        /// <summary>
        /// "digital" gives hours and minutes as "1:05"; any other format gives the total minutes
        /// as they are, always plural ("90 minutes", "1 minutes"), so callers fix up a single one.
        /// </summary>
        public static string ConvertTotalMinsToString(double totalMinutes, string format = "standard")
        {
            if (format == "digital")
            {
                var time = TimeSpan.FromMinutes(totalMinutes);
                return "{0}:{1:D2}".FormatWith((int)time.TotalHours, time.Minutes);
            }

            return "{0} minutes".FormatWith(totalMinutes);
        }

        public static string ConvertUnitsToString(TimeSpan timeWorked, double unitsPerMin)
        {
            // Rounds partial units up. For example, 20 minutes with 15 gives ceiling(1.33), which
            // is 2.
            var totalUnitsWorked = (int?)Math.Ceiling((timeWorked.TotalMinutes) / unitsPerMin);
            // Negative or zero time yields 0, which takes the plural label.
            totalUnitsWorked = totalUnitsWorked <= 0 ? 0 : totalUnitsWorked;

            switch (totalUnitsWorked)
            {
                case 1:
                    return $"{totalUnitsWorked} Unit";
                default:
                    return $"{totalUnitsWorked} {AppResources.Units}";
            }
        }
    }
}
