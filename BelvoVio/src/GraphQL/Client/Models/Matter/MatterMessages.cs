/*
 * Wraps the messages of one matter as an enumerable of MatterMessage named Message.
 */
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public class MatterMessages : GraphObject
    {
        public IEnumerable<MatterMessage> Message { get; set; }
    }
}
