/*
 * Timesheet figures for one TimesheetDate, in unit, count and minute fields that are all
 * non-nullable, so unset values read as zero. TimeSpan properties marked IgnoreInGraphQL read and
 * write the minute fields, and the totals and the Chargeability percentage are computed from those
 * same fields.
 */
using System;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class TimesheetStatistic : GraphObject
    {
        public DateTime TimesheetDate { get; set; }
        public int ChargeableUnits { get; set; }
        public int NonChargeableUnits { get; set; }
        public decimal FeeValue { get; set; }

        public int IncompleteCount { get; set; }
        public int IncompleteUnits { get; set; }

        public int NotSubmittedCount { get; set; }

        public int NotSubmittedUnits { get; set; }

        public int TimeslipCount { get; set; }

        public int ChargeableTimeMins { get; set; }

        public int NonChargeableTimeMins { get; set; }

        public int IncompleteTimeMins { get; set; }

        public int NotSubmittedTimeMins { get; set; }


        [IgnoreInGraphQL]
        public TimeSpan ChargeableTime
        {
            get { return TimeSpan.FromMinutes(ChargeableTimeMins); }
            // The setter truncates fractional minutes toward zero, e.g. 90.75 minutes stores 90;
            // the other three setters behave the same way.
            set { ChargeableTimeMins = (int) value.TotalMinutes; }
        }

        [IgnoreInGraphQL]
        public TimeSpan NonChargeableTime
        {
            get { return TimeSpan.FromMinutes(NonChargeableTimeMins); }
            set { NonChargeableTimeMins = (int) value.TotalMinutes; }
        }

        [IgnoreInGraphQL]
        public TimeSpan IncompleteTime
        {
            get { return TimeSpan.FromMinutes(IncompleteTimeMins); }
            set { IncompleteTimeMins = (int) value.TotalMinutes;  }
        }

        [IgnoreInGraphQL]
        public TimeSpan NotSubmittedTime
        {
            get { return TimeSpan.FromMinutes(NotSubmittedTimeMins); }
            set { NotSubmittedTimeMins = (int) value.TotalMinutes;  }
        }

        [IgnoreInGraphQL]
        public TimeSpan TotalTime => TimeSpan.FromMinutes(ChargeableTimeMins + NonChargeableTimeMins + IncompleteTimeMins + NotSubmittedTimeMins);

        /// <summary>
        /// Sums the same four categories as TotalTime, counted in units.
        /// </summary>
        [IgnoreInGraphQL]
        public int TotalUnits => NonChargeableUnits + ChargeableUnits + IncompleteUnits + NotSubmittedUnits;

        /// <summary>
        /// Returns chargeable minutes as a percentage of the day length, which defaults to 480
        /// minutes.
        /// </summary>
        public float Chargeability(float standardDailyMins = 8 * 60)
        {
            // Float division because standardDailyMins is float, e.g. 240 / 480 * 100 = 50; a zero
            // day length gives Infinity, or NaN when chargeable minutes are also zero.
            return ChargeableTimeMins / standardDailyMins * 100f;
        }
    }
}
