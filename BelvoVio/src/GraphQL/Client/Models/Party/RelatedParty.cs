/*
 * Abstract Party with the three relationship fields. RelatedIndividual and RelatedOrganisation
 * declare these fields themselves, since they derive from Individual and Organisation instead.
 */
namespace BelvoVio.GraphQL.Client.Models.Party
{
    public abstract class RelatedParty : Party, IRelatedParty
    {
        public int MatterRelationshipId { get; set; }

        public int ParentPartyId { get; set; }

        public string Relationship { get; set; }
    }
}
