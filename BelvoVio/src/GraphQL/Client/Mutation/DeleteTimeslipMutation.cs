/*
 * Mutation with a TimeslipCommandResult in DeleteTimeslip; the id constructor attaches Variables
 * naming one timeslip, and the empty constructor attaches none.
 */
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class DeleteTimeslipMutation : GraphMutation
    {
        public DeleteTimeslipMutation()
        {
        }
            
        public DeleteTimeslipMutation(int timeslipId)
        {
            // The timeslipId argument is stored under the name TimesheetId.
            AddVariables(new Variables()
            {
                TimesheetId = timeslipId
            });
        }

        [GraphVariables(typeof(Variables))]
        public TimeslipCommandResult DeleteTimeslip { get; set; }

        public class Variables : GenericParams
        {
            public int TimesheetId { get; set; }
        }
    }
}
