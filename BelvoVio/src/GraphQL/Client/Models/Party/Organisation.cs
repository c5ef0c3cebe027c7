/*
 * Organisation shapes mirror the person ones. Organisation extends Party with name, ACN, ABN and
 * type fields and fixes PartyType to Organisation. OrganisationFragment carries the same fields
 * over PartyDetailsFragment, and OrganisationDetailsFragment adds IsVip and Financials.
 * RelatedOrganisationFragment carries the same fields over PartyContactFragment.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public class Organisation : Party, IOrganisation
    {
        public string LongName { get; set; }

        public string ACN { get; set; }

        public string ABN { get; set; }

        public string OrganisationType { get; set; }

        public string BusinessType { get; set; }

        [IgnoreInGraphQL]
        public override PartyType PartyType => PartyType.Organisation;
    }

    public class OrganisationFragment : PartyDetailsFragment
    {
        public string LongName { get; set; }

        public string ACN { get; set; }

        public string ABN { get; set; }

        public string OrganisationType { get; set; }

        public string BusinessType { get; set; }
    }

    /// <summary>
    /// IsVip is declared here because PartyDetailsFragment, unlike Party, has none.
    /// </summary>
    public class OrganisationDetailsFragment : OrganisationFragment
    {
        public bool IsVip { get; set; }

        public Financial Financials { get; set; }
    }

    /// <summary>
    /// Element type of PartyDetailsFragment.RelatedOrganisations. It has no Id, and unlike
    /// RelatedIndividualFragment it has no ParentPartyId or Relationship.
    /// </summary>
    public class RelatedOrganisationFragment : PartyContactFragment
    {
        public string LongName { get; set; }

        public string ACN { get; set; }

        public string ABN { get; set; }

        public string OrganisationType { get; set; }

        public string BusinessType { get; set; }
    }
}
