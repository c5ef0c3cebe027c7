/*
 * A full Organisation extended with MatterRelationshipId, ParentPartyId and Relationship. It
 * implements IRelatedParty so that Party.RelatedParties can merge it with RelatedIndividual.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public class RelatedOrganisation : Organisation, IRelatedParty
    {
        public int MatterRelationshipId { get; set; }

        public int ParentPartyId { get; set; }

        public string Relationship { get; set; }
    }
}
