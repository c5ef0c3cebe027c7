using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Firm
{
    /// <summary>
    /// A material with a Url opens as a link; one without is fetched by FileName.
    /// </summary>
    public class GeneralMaterial : GraphObject
    {
        public string FileName { get; set; }

        public string Title { get; set; }

        public string Url { get; set; }
    }
}
