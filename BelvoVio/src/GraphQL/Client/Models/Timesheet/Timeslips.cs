/*
 * Wraps a sequence of Timeslip entries under a property also named Timeslip, the same as its
 * element type.
 */
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class Timeslips : GraphObject
    {
        public IEnumerable<Timeslip> Timeslip { get; set; }
    }
}
