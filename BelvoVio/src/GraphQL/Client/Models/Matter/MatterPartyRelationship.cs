using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    /// <summary>
    /// One relationship group of a matter (clients, other side, staff...) and the parties in it.
    /// </summary>
    public class MatterPartyRelationship : GraphObject
    {
        public string Relationship { get; set; }

        public MatterRelationship RelationshipType { get; set; }

        public string Description { get; set; }

        public string LongDescription { get; set; }

        public string Reference { get; set; }

        public double SortOrder { get; set; }

        public IEnumerable<MatterIndividual> Individuals { get; set; }

        public IEnumerable<MatterOrganisation> Organisations { get; set; }
    }

    public class MatterPartyRelationships : GraphObject
    {
        public IEnumerable<MatterPartyRelationship> Relationships { get; set; }
    }
}
