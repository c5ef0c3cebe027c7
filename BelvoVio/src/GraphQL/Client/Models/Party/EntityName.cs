/*
 * Kinds of party entity, numbered 1 to 5, so no named member has the default value 0.
 */
namespace BelvoVio.GraphQL.Client.Models.Party
{
    public enum EntityName
    {
        IndividualContactForOrganisation = 1,
        OrganisationClient = 2,
        OrganisationContact = 3,
        IndividualContact = 4,
        IndividualClient = 5
    }
}
