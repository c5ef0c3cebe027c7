/*
 * Nine CanShow flags covering timeline, critical dates, messages, general, documents, financials,
 * client financials, matter access and staff. As plain bool properties, each one is false until
 * set.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public class MatterOptions : GraphObject
    {
        public bool CanShowTimeline { get; set; }

        public bool CanShowCriticalDates { get; set; }

        public bool CanShowMessages { get; set; }

        public bool CanShowGeneral { get; set; }

        public bool CanShowDocuments { get; set; }

        public bool CanShowFinancials { get; set; }

        public bool CanShowClientFinancials { get; set; }

        public bool CanShowMatterAccess { get; set; }

        public bool CanShowStaff { get; set; }
    }
}
