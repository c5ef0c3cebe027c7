/*
 * RelatedIndividual is a full Individual plus MatterRelationshipId, ParentPartyId and
 * Relationship, and it implements IRelatedParty so it can appear in Party.RelatedParties.
 * RelatedIndividualFragment is the contact-level form, adding only ParentPartyId and Relationship.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public class RelatedIndividual : Individual, IRelatedParty
    {
        public int MatterRelationshipId { get; set; }

        public int ParentPartyId { get; set; }

        public string Relationship { get; set; }
    }

    public class RelatedIndividualFragment : IndividualContactFragment
    {
        public int ParentPartyId { get; set; }

        public string Relationship { get; set; }
    }
}
