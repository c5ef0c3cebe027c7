/*
 * A query whose only selection is Tenant, with no variables.
 */
using BelvoVio.GraphQL.Client.Models.Firm;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query
{
    public class TenantQuery : GraphQuery
    {
        public Tenant Tenant { get; set; }
    }
}
