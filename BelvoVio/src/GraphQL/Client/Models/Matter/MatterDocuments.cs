using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    /// <summary>
    /// One page of a matter's documents and the total count the paging is worked out from.
    /// </summary>
    public class MatterDocuments : GraphObject
    {
        public int RecordCount { get; set; }

        public IEnumerable<MatterDocument> Documents { get; set; }
    }
}
