/*
 * Builds the variables for updating one timeslip. The mutation constructor forwards its fourteen
 * arguments to the Variables constructor, which copies each into the matching property, and the
 * TimeslipCommandResult comes back in UpdateTimeslip. Nothing is checked or converted on the way.
 */
using System;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class UpdateTimeslipMutation : GraphMutation
    {
        public UpdateTimeslipMutation()
        {

        }

        public UpdateTimeslipMutation(int timeslipId, int? matterId, int? activityId, string activityString,
            int? chargeLevelId, DateTime itemDate, int timeWorkedMinutes, int? startTimeSeconds, int? endTimeSeconds,
            string billingNote, int? timeUnits, decimal? valueAmount, bool shouldSubmit, decimal? chargeRate)
        {
            // The two constructors order their arguments differently: timeslipId comes first here
            // but is passed thirteenth, as timesheetId, just before chargeRate. Neighbouring
            // arguments often share a type, such as the int? matterId and activityId, so a swap
            // still compiles.
            AddVariables(new Variables(matterId, activityId, activityString, chargeLevelId, itemDate, timeWorkedMinutes, startTimeSeconds, endTimeSeconds,
                billingNote, timeUnits, valueAmount, shouldSubmit, timeslipId, chargeRate));
        }
            
        [GraphVariables(typeof(Variables))]
        public TimeslipCommandResult UpdateTimeslip { get; set; }

        public class Variables : GenericParams
		{
            public Variables(int? matterId, int? activityId, string activityString,
                int? chargeLevelId, DateTime itemDate, int timeWorkedMinutes, int? startTimeSeconds, int? endTimeSeconds,
                string billingNote, int? timeUnits, decimal? valueAmount, bool shouldSubmit, int timesheetId, decimal? chargeRate)
            {
                MatterId = matterId;
                ActivityId = activityId;
                ActivityString = activityString;
                ChargeLevelId = chargeLevelId;
                ItemDate = itemDate;

                // Minutes and seconds are held in separate fields; nothing here relates
                // TimeWorkedMinutes to StartTimeSeconds and EndTimeSeconds.
                TimeWorkedMinutes = timeWorkedMinutes;
                StartTimeSeconds = startTimeSeconds;
                EndTimeSeconds = endTimeSeconds;

                BillingNote = billingNote;
                TimeUnits = timeUnits;
                ValueAmount = valueAmount;

                ShouldSubmit = shouldSubmit;
                TimesheetId = timesheetId;
                ChargeRate = chargeRate;
            }

            public int? MatterId { get; set; }
            public int? ActivityId { get; set; }
            public string ActivityString { get; set; }
            public int? ChargeLevelId { get; set; }
            /// <summary>
            /// ItemDate, TimeWorkedMinutes, ShouldSubmit and TimesheetId cannot be null and so
            /// always hold a value; the other fields may be null.
            /// </summary>
            public DateTime ItemDate { get; set; }

			public int TimeWorkedMinutes { get; set; }
            public int? StartTimeSeconds { get; set; }
            public int? EndTimeSeconds { get; set; }

            public string BillingNote { get; set; }
            public int? TimeUnits { get; set; }
            public decimal? ValueAmount { get; set; }

			public bool ShouldSubmit { get; set; }
            public int TimesheetId { get; set; }
            public decimal? ChargeRate { get; set; }
        }
	}
}
