/*
 * Requests three top-level fields without arguments: leadOptions, firm and lookup. LookupOptions
 * nests areaOfLaw under lookup.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Models.Lead;

namespace BelvoVio.GraphQL.Client.Query.Result
{
   public class LookupOptions : GraphObject
   {
      public List<GuidDescription> AreaOfLaw { get; set; }
   }
   public class LeadOptionsQuery : GraphQuery
   {
      public LeadOptions LeadOptions { get; set; }

      public LeadLocations Firm { get; set; }

      public LookupOptions Lookup { get; set; }
   }
}
