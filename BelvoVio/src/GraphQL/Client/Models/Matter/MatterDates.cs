/*
 * Holds a matter's date entries as a MatterDateEntry sequence, exposed as Dates by both matter
 * detail fragments.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public class MatterDates : GraphObject
    {
        public IEnumerable<MatterDateEntry> Dates { get; set; }
    }
}
