using System;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Lead
{
    /// <summary>
    /// The same entry for firm offices, whose id field the server spells guidID.
    /// </summary>
    public class OfficeDescription : GraphObject
    {
        public Guid GuidID { get; set; }

        public string Description { get; set; }
    }
}
