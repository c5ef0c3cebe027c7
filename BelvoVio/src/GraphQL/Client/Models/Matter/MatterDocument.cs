/*
 * A Document that also records the id of the matter it belongs to.
 */
using BelvoVio.GraphQL.Client.Models.Formatters;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public class MatterDocument : Document
    {
        public int MatterId { get; set; }
    }
}
