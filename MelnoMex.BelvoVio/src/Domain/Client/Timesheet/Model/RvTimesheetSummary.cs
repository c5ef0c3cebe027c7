/*
 * Carries a day's date, an error flag and the total time worked that day, all fixed at
 * construction; the one-argument constructor leaves no error and a zero total.
 */
using System;


namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Model
{
    public class RvTimesheetSummary
    {

        public DateTime Date { get; private set; }
        public bool HasError { get; private set; }
        public TimeSpan TotalForDay { get; private set; }

        public RvTimesheetSummary()
        {
        }

        public RvTimesheetSummary(DateTime date)
        {
            Date = date;
        }

        public RvTimesheetSummary(DateTime date, bool hasError, TimeSpan totalForDay)
        {
            Date = date;
            HasError = hasError;
            TotalForDay = totalForDay;
        }
    }
}
