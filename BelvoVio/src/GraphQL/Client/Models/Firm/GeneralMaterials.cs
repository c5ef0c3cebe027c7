/*
 * Wraps a firm's general materials as a single enumerable of GeneralMaterial entries.
 */
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Firm
{
    public class GeneralMaterials : GraphObject
    {
        public IEnumerable<GeneralMaterial> GeneralMaterial { get; set; }
    }
}
