using System;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Lead
{
    /// <summary>
    /// A lookup entry: the id the server keys it by and the text the user picks.
    /// </summary>
    public class GuidDescription : GraphObject
    {
        public Guid GuidId { get; set; }

        public string Description { get; set; }
    }
}
