/*
 * Result wrapper holding the list of timesheet activities returned by the server.
 */
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
    public class TimesheetActivitiesList : GraphObject
    {
        public IEnumerable<TimesheetActivity> Activities { get; set; }
    }
}
