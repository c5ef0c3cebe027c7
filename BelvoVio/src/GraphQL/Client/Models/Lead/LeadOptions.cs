/*
 * Carries the lead sources offered for leads, as a list of GuidDescription items.
 */
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Lead
{
    public class LeadOptions : GraphObject
    {
        public List<GuidDescription> LeadSources { get; set; }
    }
}
