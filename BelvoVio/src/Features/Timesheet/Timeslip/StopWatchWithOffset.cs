/*
 * Adds a settable offset to stopwatch time, so after 2 running minutes with a 5 minute offset,
 * Elapsed reads 7.
 */
using System;
using System.Diagnostics;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    public class StopWatchWithOffset : Stopwatch
    {
        private TimeSpan _offsetTimeSpan;

        public StopWatchWithOffset(TimeSpan offsetElapsedTimeSpan) : base()
        {
            _offsetTimeSpan = offsetElapsedTimeSpan;
        }

        public StopWatchWithOffset() : base() { }

        /// <summary>
        /// This hides the base property rather than overriding it, so a Stopwatch-typed reference
        /// ignores the offset.
        /// </summary>
        public new TimeSpan Elapsed
        {
            get { return base.Elapsed + _offsetTimeSpan; }
            set { _offsetTimeSpan = value; }
        }
    }
}
