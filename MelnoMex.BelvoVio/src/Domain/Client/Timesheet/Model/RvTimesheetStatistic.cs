/*
 * Summarises one day of timesheet activity from stored minute and unit counts. It derives the
 * TimeSpan views and the totals on every read instead of storing them. All counts have private
 * setters, so only the class itself writes them, and equality and hashing use Date alone.
 */
using System;

namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Model
{
    public class RvTimesheetStatistic
    {
        public DateTime Date { get; private set; }

        public int ChargeableUnits { get; private set; }
        public int NonChargeableUnits { get; private set; }

        /// <summary>
        /// The total covers incomplete and not-submitted work as well as chargeable and
        /// non-chargeable work, and the same four buckets feed TotalTime.
        /// </summary>
        public int TotalUnits { get { return NonChargeableUnits + ChargeableUnits + IncompleteUnits + NotSubmittedUnits; } }

        public TimeSpan ChargeableTime { get { return TimeSpan.FromMinutes(ChargeableTimeMins); } }
        public TimeSpan NonChargeableTime { get { return TimeSpan.FromMinutes(NonChargeableTimeMins); } }

        public TimeSpan TotalTime { get { return TimeSpan.FromMinutes(ChargeableTimeMins + NonChargeableTimeMins + IncompleteTimeMins + NotSubmittedTimeMins); } }

        /// <summary>
        /// Gives the percent of the standard day spent on chargeable work: 240 chargeable minutes
        /// against the default 480 gives 50. Float division means a zero standard day yields
        /// infinity or NaN rather than an exception.
        /// </summary>
        public float Chargeability(float standardDailyMins = 8 * 60)
        {
            return ((float)ChargeableTimeMins / standardDailyMins) * 100;
        }

        public decimal FeeValue { get; private set; }

        public int IncompleteCount { get; private set; }
        public int IncompleteUnits { get; private set; }
        public TimeSpan IncompleteTime { get { return TimeSpan.FromMinutes(IncompleteTimeMins); } }
        public int NotSubmittedCount { get; private set; }
        public int NotSubmittedUnits { get; private set; }
        public TimeSpan NotSubmittedTime { get { return TimeSpan.FromMinutes(NotSubmittedTimeMins); } }

        public int TimeslipCount { get; private set; }

        public int ChargeableTimeMins { get; private set; }
        public int NonChargeableTimeMins { get; private set; }
        public int IncompleteTimeMins { get; private set; }
        public int NotSubmittedTimeMins { get; private set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((RvTimesheetStatistic)obj);
        }

        /// <summary>
        /// Compares the full DateTime value, so two statistics for the same day but different times
        /// of day are not equal.
        /// </summary>
        protected bool Equals(RvTimesheetStatistic other)
        {
            return Date.Equals(other.Date);
        }

        public override int GetHashCode()
        {
            return Date.GetHashCode();
        }
    }
}
