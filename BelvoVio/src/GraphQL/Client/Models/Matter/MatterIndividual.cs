using BelvoVio.GraphQL.Client.Models.Party;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    /// <summary>
    /// An individual as a party to a matter, with the role they hold on it.
    /// </summary>
    public class MatterIndividual : Individual, IMatterParty
    {
        public string MatterRole { get; set; }

        public float? SortOrder { get; set; }

        public string Reference { get; set; }
    }
}
