/*
 * Mutation type with a single flag, CanShowFinancials, reached through FeesOption.MatterOptions.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public class MatterFeesOption : GraphMutation
    {
        public bool CanShowFinancials { get; set; }
    }
}
