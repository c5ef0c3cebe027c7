/*
 * Query result shape holding the matter lookup list returned by the server.
 */
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
	public class MatterListQuery : GraphQuery
	{
        public MatterSummaryList MatterLookupList { get; set; }
    }
}
