/*
 * A party linked to a parent party, with relationship text and ids.
 */
namespace BelvoVio.GraphQL.Client.Models.Party
{
    public interface IRelatedParty : IParty
    {
        int MatterRelationshipId { get; set; }

        int ParentPartyId { get; set; }
        string Relationship { get; set; }



    }
}
