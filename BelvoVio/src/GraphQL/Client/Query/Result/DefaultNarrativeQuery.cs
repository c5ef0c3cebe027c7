/*
 * Query result shape whose single field receives the default narratives.
 */
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
    public class DefaultNarrativeQuery : GraphQuery
    {
        public DefaultNarratives DefaultNarrative { get; set; }
    }
}
