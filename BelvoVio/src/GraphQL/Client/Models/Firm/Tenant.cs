using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Firm
{
    /// <summary>
    /// Logo addresses; the mobile one is preferred when set.
    /// </summary>
    public class Tenant : GraphObject
    {
        public string Logo { get; set; }

        public string MobileLogo { get; set; }
    }
}
