/*
 * One activity entry: its text in StringValue plus two flags, IsVIP and IsFirmActivity, both false
 * by default.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class ActivityForUser : GraphObject
    {
        public string StringValue { get; set; }
        public bool IsVIP { get; set; }
        public bool IsFirmActivity { get; set; }
    }
}
