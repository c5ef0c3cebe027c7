/*
 * Wraps a MatterFeesOption under MatterOptions and is itself the Options member of FeesQuery.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public class FeesOption : GraphObject
    {
        public MatterFeesOption MatterOptions { get; set; }
    }
}
