using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Firm
{
    /// <summary>
    /// The firm's contact card and the general materials it publishes to clients.
    /// </summary>
    public class Firm : GraphObject
    {
        public FirmContact FirmContact { get; set; }

        public GeneralMaterials GeneralMaterials { get; set; }
    }
}
