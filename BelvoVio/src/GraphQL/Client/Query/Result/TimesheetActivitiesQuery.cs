/*
 * Query for timesheet activities with variables for a client-only flag and an optional matter id.
 * The parameterized constructor always sets ClientOnly and leaves MatterId null unless one is
 * given; the parameterless one adds no variables.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
    public class TimesheetActivitiesQuery : GraphQuery
    {
        public class Variables : GenericParams
        {
            public bool? ClientOnly { get; set; }
            public int? MatterId { get; set; }
        }

        [GraphVariables(typeof(Variables))]
        public TimesheetActivitiesList TimesheetActivities { get; set; }

        public TimesheetActivitiesQuery() { }

        public TimesheetActivitiesQuery(bool clientOnly, int? matterId = null)
        {
            AddVariables(new Variables { ClientOnly = clientOnly, MatterId = matterId });
        }
    }
}
