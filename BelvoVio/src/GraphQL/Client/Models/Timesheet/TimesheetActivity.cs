/*
 * An activity choice for a timesheet, with a nullable Id, a display value, and VIP and
 * firm-activity flags.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class TimesheetActivity : GraphObject
    {
        public TimesheetActivity()
        {
            // Makes a new instance start with Id 0 rather than null.
            Id = 0;
        }
        public int? Id { get; set; }

        public string StringValue { get; set; }

        public bool IsVIP { get; set; }

        public bool IsFirmActivity { get; set; }
    }
}
