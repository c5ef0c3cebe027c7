/*
 * A search-result row for a party. Its integer EntityType is cast to EntityName, and two helper
 * methods classify the row from that cast.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public class PartySummary : GraphObject
    {
        public int Id { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public int EntityType { get; set; }

        /// <summary>
        /// A plain cast, so an integer with no matching EntityName member still converts and then
        /// falls to the default branches below.
        /// </summary>
        [IgnoreInGraphQL]
        public EntityName NameType => (EntityName)EntityType;

        public string FormattedName { get; set; }

        /// <summary>
        /// True only for OrganisationClient and OrganisationContact. Every other value, including
        /// unknown ones, gives false.
        /// </summary>
        public bool IsOrganisation()
        {
            switch (NameType)
            {
                case EntityName.OrganisationClient:
                case EntityName.OrganisationContact:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for OrganisationClient and IndividualClient, so an organisation client passes both
        /// this check and IsOrganisation.
        /// </summary>
        public bool IsClient()
        {
            switch (NameType)
            {
                case EntityName.OrganisationClient:
                case EntityName.IndividualClient:
                    return true;
                default:
                    return false;
            }
        }
    }
}
