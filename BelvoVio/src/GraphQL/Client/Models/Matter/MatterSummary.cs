using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    /// <summary>
    /// A matter as lists show it; also stored in the local database and passed between pages as
    /// JSON.
    /// </summary>
    public class MatterSummary : GraphObject
    {
        public int Id { get; set; }

        public string FileNumber { get; set; }

        public string Title { get; set; }

        public string Client { get; set; }

        public string MatterType { get; set; }

        public string MatterCategory { get; set; }

        /// <summary>
        /// "1" marks a matter category that shows a progress bar.
        /// </summary>
        public string MatterTypeCategory { get; set; }

        public bool IsVIP { get; set; }

        public string PropertyLabel { get; set; }

        /// <summary>
        /// The practice system the matter comes from; 1 shows the property label in place of the
        /// matter type.
        /// </summary>
        public int? SyncSystemID { get; set; }
    }
}
