using System;

namespace BelvoVio
{
    public class MinutesToString
    {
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
