using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Models.Party;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    /// <summary>
    /// The selection for a MatterOrganisation, with its contact people.
    /// </summary>
    public class MatterOrganisationFragment : RelatedOrganisationFragment
    {
        public int Id { get; set; }

        public string MatterRole { get; set; }

        public float? SortOrder { get; set; }

        public string Reference { get; set; }

        public IEnumerable<RelatedIndividualFragment> RelatedIndividuals { get; set; }
    }
}
