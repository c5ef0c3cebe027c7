/*
 * Whether a party is an individual, an organisation, or staff.
 */
namespace BelvoVio.GraphQL.Client.Models.Party
{
    public enum PartyType
    {
        Individual, 
        Organisation, 
        Staff
    }
}
