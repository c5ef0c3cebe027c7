using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Lead
{
    /// <summary>
    /// Error stays empty when the lead was saved.
    /// </summary>
    public class LeadResponse : GraphObject
    {
        public bool Success { get; set; }

        public string Error { get; set; }
    }
}
