using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Lead
{
    /// <summary>
    /// The firm's offices a lead can be assigned to.
    /// </summary>
    public class LeadLocations : GraphObject
    {
        public LeadOffices Offices { get; set; }
    }

    public class LeadOffices : GraphObject
    {
        public List<OfficeDescription> Office { get; set; }
    }
}
