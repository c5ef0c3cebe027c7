using BelvoVio.GraphQL.Client.Models.Party;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public enum MatterRelationship
    {
        MiscParties,
        Clients,
        OtherSide,
        OtherSideSolicitor,
        /// <summary>
        /// The explicit 7 and 8 leave 4 to 6 unused, and BelvoVioUsers becomes 9.
        /// </summary>
        OtherStaff = 7,
        ResponsibleStaff = 8,
        BelvoVioUsers
    }

    public interface IMatterParty : IParty
    {
        string MatterRole { get; set; }
        float? SortOrder { get; set; }
        string Reference { get; set; }
    }
}
