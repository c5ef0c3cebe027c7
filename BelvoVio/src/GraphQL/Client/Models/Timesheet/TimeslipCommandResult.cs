/*
 * Outcome of a timeslip command: a Success flag plus an Error string.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class TimeslipCommandResult : GraphObject
    {
        public bool Success { get; set; }

        public string Error { get; set; }
    }
}
