/*
 * A party that is an organisation, with long name, ACN, ABN, organisation type and business type.
 */
namespace BelvoVio.GraphQL.Client.Models.Party
{
    public interface IOrganisation : IParty
    {
        string LongName { get; set; }
        string ACN { get; set; }
        string ABN { get; set; }
        string OrganisationType { get; set; }
        string BusinessType { get; set; }
    }
}
