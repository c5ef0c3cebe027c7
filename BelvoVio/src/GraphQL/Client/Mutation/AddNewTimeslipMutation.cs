/*
 * Defines a mutation that sends one dated timeslip's fields and receives a TimeslipCommandResult
 * in AddNewTimeslip. Its Variables mirror the date-range mutation but use a single ItemDate. The
 * constructor copies every argument into Variables and registers them through AddVariables.
 * GraphClient.Mutate then turns the object into mutation text.
 */
namespace BelvoVio.GraphQL.Client.Mutation
{
    using System;
    using BelvoVio.GraphQL.Client.Models.Timesheet;
    using BelvoVio.GraphQL.Client.Query.Generic;

    public class AddNewTimeslipMutation : GraphMutation
    {
        [GraphVariables(typeof(Variables))]
        public TimeslipCommandResult AddNewTimeslip { get; set; }

        /// <summary>
        /// Satisfies the new() constraint on GraphClient.Mutate&lt;T&gt; and Post&lt;T&gt;, which
        /// also instantiate it for error results.
        /// </summary>
        public AddNewTimeslipMutation()
        {

        }

        /// <summary>
        /// Several int? arguments sit side by side, so swapped matter, activity or charge level IDs
        /// compile without complaint; naming arguments at call sites guards the order.
        /// </summary>
        public AddNewTimeslipMutation(int? matterId, int? activityId, string activityString, int? chargeLevelId, System.DateTime itemDate, int timeWorkedMinutes, int? startTimeSeconds, int? endTimeSeconds, string billingNote, int? timeUnits, decimal? valueAmount, bool shouldSubmit, decimal? chargeRate)
        {
            var variables = new Variables(matterId, activityId, activityString, chargeLevelId, itemDate, timeWorkedMinutes, startTimeSeconds, endTimeSeconds, billingNote, timeUnits, valueAmount, shouldSubmit, chargeRate);
            AddVariables(variables);
        }

        public new class Variables : GenericParams
        {
            public Variables(int? matterId, int? activityId, string activityString, int? chargeLevelId, DateTime itemDate, int timeWorkedMinutes, int? startTimeSeconds, int? endTimeSeconds, string billingNote, int? timeUnits, decimal? valueAmount, bool shouldSubmit, decimal? chargeRate)
            {
                MatterId = matterId;
                ActivityId = activityId;
                ActivityString = activityString;
                ChargeLevelId = chargeLevelId;
                ItemDate = itemDate;
                TimeWorkedMinutes = timeWorkedMinutes;
                StartTimeSeconds = startTimeSeconds;
                EndTimeSeconds = endTimeSeconds;
                BillingNote = billingNote;
                TimeUnits = timeUnits;
                ValueAmount = valueAmount;
                ShouldSubmit = shouldSubmit;
                ChargeRate = chargeRate;
            }

            public int? MatterId { get; set; }

            public int? ActivityId { get; set; }

            public string ActivityString { get; set; }

            public int? ChargeLevelId { get; set; }

            /// <summary>
            /// ItemDate is stored as given, with no time zone or kind conversion in this class.
            /// </summary>
            public DateTime ItemDate { get; set; }

            public int TimeWorkedMinutes { get; set; }

            public int? StartTimeSeconds { get; set; }

            public int? EndTimeSeconds { get; set; }

            public string BillingNote { get; set; }

            public int? TimeUnits { get; set; }

            public decimal? ValueAmount { get; set; }

            public bool ShouldSubmit { get; set; }

            public decimal? ChargeRate { get; set; }
        }
    }
}
