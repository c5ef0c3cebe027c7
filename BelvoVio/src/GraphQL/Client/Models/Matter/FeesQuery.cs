/*
 * Query type whose one member, Options, carries a FeesOption and through it a MatterFeesOption.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public class FeesQuery : GraphQuery
    {
        public FeesOption Options { get; set; }
    }
}
