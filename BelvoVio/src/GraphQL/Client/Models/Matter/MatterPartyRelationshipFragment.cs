/*
 * Models the parties on a matter. MatterPartyRelationshipsFragment holds a sequence of
 * MatterPartyRelationshipFragment, and each of those carries a relationship label, a
 * MatterRelationship type, short and long descriptions, a reference, a sort order, and the
 * individuals and organisations in that relationship. Both matter detail fragments reach this
 * model through their Relationships property.
 */
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public class MatterPartyRelationshipFragment : GraphObject
    {
        public string Relationship { get; set; }

        public MatterRelationship RelationshipType { get; set; }

        public string Description { get; set; }

        public string LongDescription { get; set; }

        public string Reference { get; set; }

        public double SortOrder { get; set; }

        public IEnumerable<MatterIndividualFragment> Individuals { get; set; }

        public IEnumerable<MatterOrganisationFragment> Organisations { get; set; }
    }

    public class MatterPartyRelationshipsFragment : GraphObject
    {
        public IEnumerable<MatterPartyRelationshipFragment> Relationships { get; set; }
    }
}
