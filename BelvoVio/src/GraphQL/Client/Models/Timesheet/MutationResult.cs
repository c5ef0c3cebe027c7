/*
 * A GraphObject with no members of its own, carrying only what its base class provides.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class MutationResult : GraphObject
    {
    }
}
