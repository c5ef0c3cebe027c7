/*
 * Base party shapes. Abstract Party holds identity, a VIP flag, contact lists, related parties,
 * documents, messages and financials, and Individual, Organisation and Staff override its
 * PartyType. PartyDetailsFragment and PartyContactFragment are smaller abstract shapes.
 * PartyDocumentsFragment and PartyMessageFragment each pair an Id with one list.
 */
using System.Collections.Generic;
using System.Linq;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public abstract class Party : GraphObject, IParty
    {
        public int Id { get; set; }

        public bool IsVip { get; set; }

        /// <summary>
        /// Getter-only and virtual with no initializer, so it yields the enum's default value
        /// unless a subclass overrides it.
        /// </summary>
        public virtual PartyType PartyType { get; }

        public IEnumerable<PhoneNumber> PhoneNumbers { get; set; }

        public IEnumerable<Address> Addresses { get; set; }

        public IEnumerable<EmailAddress> EmailAddresses { get; set; }

        public IEnumerable<RelatedIndividual> RelatedIndividuals { get; set; }

        public IEnumerable<RelatedOrganisation> RelatedOrganisations { get; set; }

        /// <summary>
        /// Recomputed on each read by concatenating RelatedIndividuals, then RelatedOrganisations,
        /// as IRelatedParty. If either list is null, Concat throws ArgumentNullException.
        /// </summary>
        [IgnoreInGraphQL]
        public IEnumerable<IRelatedParty> RelatedParties => RelatedIndividuals.Concat<IRelatedParty>(RelatedOrganisations);

        public IEnumerable<PartyDocument> Documents { get; set; }

        public IEnumerable<PartyMessage> Messages { get; set; }

        public Financial Financials { get; set; }
    }

    /// <summary>
    /// Unlike Party, it has no IsVip, documents, messages or financials, and its related lists use
    /// the fragment types.
    /// </summary>
    public abstract class PartyDetailsFragment : GraphObject
    {
        public int Id { get; set; }

        /// <summary>
        /// Marked IgnoreInGraphQL here, while the PartyType on Party carries no attribute.
        /// </summary>
        [IgnoreInGraphQL]
        public virtual PartyType PartyType { get; }

        public IEnumerable<PhoneNumber> PhoneNumbers { get; set; }

        public IEnumerable<Address> Addresses { get; set; }

        public IEnumerable<EmailAddress> EmailAddresses { get; set; }

        public IEnumerable<RelatedIndividualFragment> RelatedIndividuals { get; set; }

        public IEnumerable<RelatedOrganisationFragment> RelatedOrganisations { get; set; }
    }

    /// <summary>
    /// Contact lists only, with no Id. IndividualContactFragment, RelatedOrganisationFragment and
    /// StaffFragment build on it.
    /// </summary>
    public abstract class PartyContactFragment : GraphObject
    {
        public IEnumerable<PhoneNumber> PhoneNumbers { get; set; }

        public IEnumerable<Address> Addresses { get; set; }

        public IEnumerable<EmailAddress> EmailAddresses { get; set; }
    }

    public class PartyDocumentsFragment : GraphObject
    {
        public int Id { get; set; }

        public IEnumerable<PartyDocument> Documents { get; set; }
    }

    public class PartyMessageFragment : GraphObject
    {
        public int Id { get; set; }

        public IEnumerable<PartyMessage> Messages { get; set; }
    }
}
