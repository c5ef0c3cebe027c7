/*
 * Defines a mutation object whose AddTimeslipRange property receives a TimeslipCommandResult. A
 * nested Variables class carries the start and end dates plus the timeslip fields as arguments.
 * The parameterised constructor copies its arguments into a Variables instance and registers it
 * through AddVariables. GraphClient.Mutate then builds the mutation text from the object.
 */
namespace BelvoVio.GraphQL.Client.Mutation
{
    using BelvoVio.GraphQL.Client.Models.Timesheet;
    using BelvoVio.GraphQL.Client.Query.Generic;

    public class AddDateRangeTimeslipsMutation : GraphMutation
    {
        [GraphVariables(typeof(Variables))]
        public TimeslipCommandResult AddTimeslipRange { get; set; }

        /// <summary>
        /// Needed because GraphClient.Mutate&lt;T&gt; and Post&lt;T&gt; require new(), and Post
        /// also creates an empty instance for error results.
        /// </summary>
        public AddDateRangeTimeslipsMutation()
        {

        }

        /// <summary>
        /// Arguments map one-to-one, in order, onto Variables. Nullable ones may be left null,
        /// while both dates, TimeWorkedMinutes and ShouldSubmit always carry a value.
        /// </summary>
        public AddDateRangeTimeslipsMutation(int? matterId, int? activityId, string activityString, int? chargeLevelId, System.DateTime startDate, System.DateTime endDate, int timeWorkedMinutes, int? startTimeSeconds, int? endTimeSeconds, string billingNote, int? timeUnits, decimal? valueAmount, bool shouldSubmit, decimal? chargeRate)
        {
            Variables timeslipVariables = new Variables(matterId, activityId, activityString, chargeLevelId, startDate, endDate, timeWorkedMinutes, startTimeSeconds, endTimeSeconds, billingNote, timeUnits, valueAmount, shouldSubmit, chargeRate);
            AddVariables(timeslipVariables);
        }

        /// <summary>
        /// The new modifier hides an inherited member of the same name, so code typed as this
        /// mutation sees this class instead.
        /// </summary>
        public new class Variables : GenericParams
        {
            public Variables(int? matterId, int? activityId, string activityString, int? chargeLevelId, System.DateTime startDate, System.DateTime endDate, int timeWorkedMinutes, int? startTimeSeconds, int? endTimeSeconds, string billingNote, int? timeUnits, decimal? valueAmount, bool shouldSubmit, decimal? chargeRate)
            {
                this.MatterId = matterId;
                this.ActivityId = activityId;
                this.ActivityString = activityString;
                this.ChargeLevelId = chargeLevelId;
                this.StartDate = startDate;
                this.EndDate = endDate;
                this.TimeWorkedMinutes = timeWorkedMinutes;
                this.StartTimeSeconds = startTimeSeconds;
                this.EndTimeSeconds = endTimeSeconds;
                this.BillingNote = billingNote;
                this.TimeUnits = timeUnits;
                this.ValueAmount = valueAmount;
                this.ShouldSubmit = shouldSubmit;
                this.ChargeRate = chargeRate;
            }

            public int? MatterId { get; set; }

            public int? ActivityId { get; set; }

            public string ActivityString { get; set; }

            public int? ChargeLevelId { get; set; }

            /// <summary>
            /// StartDate and EndDate are not checked against each other here; any order passes
            /// through as given.
            /// </summary>
            public System.DateTime StartDate { get; set; }

            public System.DateTime EndDate { get; set; }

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
