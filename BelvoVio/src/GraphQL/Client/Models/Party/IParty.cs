/*
 * Base contract for every party: a read-only PartyType plus settable phone, address, email and
 * related-party collections.
 */
using System.Collections.Generic;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public interface IParty
    {
        PartyType PartyType { get; }
        IEnumerable<PhoneNumber> PhoneNumbers { get; set; }
        IEnumerable<Address> Addresses { get; set; }
        IEnumerable<EmailAddress> EmailAddresses { get; set; }
        IEnumerable<RelatedIndividual> RelatedIndividuals{ get; set; }
        IEnumerable<RelatedOrganisation> RelatedOrganisations { get; set; }

        /// <summary>
        /// Read-only, unlike RelatedIndividuals and RelatedOrganisations, which both have setters.
        /// </summary>
        IEnumerable<IRelatedParty> RelatedParties { get; }
    }
}
