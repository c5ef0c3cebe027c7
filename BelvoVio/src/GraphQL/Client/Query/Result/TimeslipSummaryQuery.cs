/*
 * Defines the timeslip record exchanged with the server and the query that fetches timeslips for a
 * date range. Times travel over GraphQL as whole-second integer fields. TimeSpan properties marked
 * IgnoreInGraphQL convert to and from those fields and drop any fraction of a second. Helper
 * methods copy activity and matter details onto a slip, derive units from time worked, or derive
 * the end time from units; each one changes the slip in place.
 */
using System;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.CommonGraphVariables;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
    public class TimeslipSummary : GraphObject
	{
        public int Id { get; set; }
		public int? MatterID { get; set; }
        public string FileNumber { get; set; }
        public string MatterCategory { get; set; }
        public string MatterType { get; set; }
        public string Title { get; set; }

		public int? ActivityID { get; set; }
        public string ActivityDescription { get; set; }

        public int? ChargeLevelID { get; set; }
        public string ChargeLevelDescription { get; set; }

        public string Client { get; set; }

        public DateTime ItemDate { get; set; }

        /// <summary>
        /// Null seconds read as null; setting a value stores TotalSeconds cast to int, so 90.7
        /// seconds becomes 90.
        /// </summary>
        [IgnoreInGraphQL]
        public TimeSpan? StartTime
        {
            get
            {
                if (!StartTimeSeconds.HasValue) return null;
                return TimeSpan.FromSeconds(StartTimeSeconds.Value);
            }
            set
            {
                StartTimeSeconds = (int?)value?.TotalSeconds;
            }
        }
        [IgnoreInGraphQL]
        public TimeSpan? EndTime
        {
            get
            {
                if (!EndTimeSeconds.HasValue) return null;
                return TimeSpan.FromSeconds(EndTimeSeconds.Value);
            }
            set
            {
                EndTimeSeconds = (int?)value?.TotalSeconds;
            }
        }
		/// <summary>
		/// Never null: zero seconds reads as TimeSpan.Zero, and setting truncates to whole seconds
		/// like the times above.
		/// </summary>
		[IgnoreInGraphQL]
        public TimeSpan TimeWorked
        {
            get { return TimeSpan.FromSeconds(TimeWorkedSeconds); }
            set { TimeWorkedSeconds = (int) value.TotalSeconds; }
        }

		public int? StartTimeSeconds { get; set; }
        public int? EndTimeSeconds { get; set; }
        public int TimeWorkedSeconds { get; set; }

        public decimal? Amount { get; set; }
        public decimal? ChargeRate { get; set; }
        
        public int? Units { get; set; }        
        public string Note { get; set; }

        public bool IsSynced { get; set; }
        public int? SyncErrorID { get; set; }
        public string SyncErrorDescription { get; set; }

        public bool IsIncomplete { get; set; }

		/// <summary>
		/// An activity id of -1 is stored as 0; the method returns this so calls can be chained.
		/// </summary>
		public TimeslipSummary AssociateActivity(TimesheetActivity activity)
		{
			ActivityID = activity.Id;
			if (ActivityID == -1) ActivityID = 0;
			ActivityDescription = activity.StringValue;
			return this;
		}

		public TimeslipSummary AssociateMatter(MatterSummary matter)
		{
			MatterID = matter.Id;
			MatterCategory = matter.MatterCategory;
			MatterType = matter.MatterType;
			Client = matter.Client;
			FileNumber = matter.FileNumber;
			Title = matter.Title;
			return this;
		}

		/// <summary>
		/// The sum is written back through the whole-second field, so any fraction of a second in
		/// the duration is dropped.
		/// </summary>
		public void AddDuration(TimeSpan duration)
		{
			TimeWorked = TimeWorked + duration;
		}
        /// <summary>
        /// Rounds up to whole units: 14 minutes with 6-minute units gives 14/6 = 2.33, stored as 3,
        /// and zero time worked gives 0 units.
        /// </summary>
        public void CalculateUnits(int minutesInUnit)
        {
            Units = (int)Math.Ceiling(TimeWorked.TotalMinutes / minutesInUnit);
        }

        /// <summary>
        /// Only fills gaps. A missing start becomes the current time of day. If no end exists,
        /// units default to 1 and end = start + units × minutes, so 09:00 with 3 units of 6 minutes
        /// ends at 09:18. TimeWorked is left unchanged.
        /// </summary>
        public void CalculateTimeForUnits(int minutesInUnit)
        {
            if (!StartTime.HasValue) StartTime = DateTime.Now.TimeOfDay;
            if (!EndTime.HasValue) 
            {
                if (!Units.HasValue) Units = 1;
                EndTime = (StartTime.Value.Add(TimeSpan.FromMinutes((double)(Units.Value * minutesInUnit))));
            }
        }
    }

    public class TimeslipSummaryQuery : GraphQuery
    {
        public TimeslipSummaryQuery() { }
        /// <summary>
        /// A null end date becomes the start date, so a single day is queried.
        /// </summary>
        public TimeslipSummaryQuery(DateTime startDate, DateTime? endDate)
        {
            AddVariables(new StartEndDateVariables { StartDate = startDate, EndDate = endDate ?? startDate });
        }

        [GraphVariables(typeof(StartEndDateVariables))]
        public TimeslipSummaryList TimeslipSummary { get; set; }
    }
}
