/*
 * Mutation on one existing timeslip id, returning a TimeslipCommandResult in
 * SubmitExistingTimeslip; same shape as DeleteTimeslipMutation.
 */
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class SubmitExistingTimeslipMutation : GraphMutation
    {
        public SubmitExistingTimeslipMutation()
        {
        }
            
        public SubmitExistingTimeslipMutation(int timeslipId)
        {
            // timeslipId is stored under the name TimesheetId, as in DeleteTimeslipMutation.
            AddVariables(new Variables()
            {
                TimesheetId = timeslipId
            });
        }

        [GraphVariables(typeof(Variables))]
        public TimeslipCommandResult SubmitExistingTimeslip { get; set; }

        public class Variables : GenericParams
        {
            public int TimesheetId { get; set; }
        }
    }
}
