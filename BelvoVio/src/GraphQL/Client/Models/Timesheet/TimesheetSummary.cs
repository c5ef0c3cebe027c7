/*
 * A day's timesheet total held in seconds and exposed as a TimeSpan by TotalForDay, e.g. 27000
 * seconds give 7.5 hours, plus a HasError flag.
 */
using System;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class TimesheetSummary : GraphObject
    {
        public DateTime Date { get; set; }

        [IgnoreInGraphQL]
        public TimeSpan TotalForDay => TimeSpan.FromSeconds(TotalForDaySeconds);

        public int TotalForDaySeconds { get; set; }
        public bool HasError { get; set; }
    }
}
