/*
 * A GraphQuery whose only selection is the Firm object, with no variables.
 */
using BelvoVio.GraphQL.Client.Models.Firm;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query
{
    public class FirmQuery : GraphQuery
    {
        public Firm Firm { get; set; }
    }
}
