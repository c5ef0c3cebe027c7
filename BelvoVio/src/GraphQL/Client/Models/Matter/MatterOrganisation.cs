using BelvoVio.GraphQL.Client.Models.Party;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    /// <summary>
    /// An organisation as a party to a matter, with the role it holds on it.
    /// </summary>
    public class MatterOrganisation : Organisation, IMatterParty
    {
        public string MatterRole { get; set; }

        public float? SortOrder { get; set; }

        public string Reference { get; set; }
    }
}
