/*
 * Groups ActivityForUser items in one Activity sequence, which stays null until assigned.
 */
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class Activities : GraphObject
    {
        public IEnumerable<ActivityForUser> Activity { get; set; }
    }
}
