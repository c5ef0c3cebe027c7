/*
 * Wraps a sequence of RecentNarrative items under the singular-named Narrative property, which
 * holds many.
 */
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class RecentNarratives : GraphObject
    {
        public IEnumerable<RecentNarrative> Narrative { get; set; }
    }
}
