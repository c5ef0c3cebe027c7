/*
 * Model of one matter's details: scalar fields, nullable dates, and nested financial, date,
 * relationship and topic objects. The constructor passes a RelationshipInclude to AddVariables,
 * and the Relationships property names that same type in its GraphVariables attribute, so the two
 * are linked by type. The nested RelationshipInclude sets all five of its flags to true. That is
 * one flag more than the RelationshipInclude nested in MatterDetailsFragment.
 */
using System;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public class ConnectMatterDetailsFragment : GraphObject
    {
        public ConnectMatterDetailsFragment()
        {
            AddVariables(new RelationshipInclude());
        }

        public int Id { get; set; }

        public string FileNumber { get; set; }

        public string MatterCategory { get; set; }

        public string MatterType { get; set; }

        public string Stage { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Status { get; set; }

        public bool InProgress { get; set; }

        public string State { get; set; }

        public string Family { get; set; }

        public string Property { get; set; }

        public string PropertyLabel { get; set; }

        public string Country { get; set; }

        /// <summary>
        /// Null when the date is absent. This date and the three that follow do not appear on
        /// MatterDetailsFragment.
        /// </summary>
        public DateTime? SettlementDate { get; set; }

        public DateTime? InstructionDate { get; set; }

        public DateTime? ExchangeDate { get; set; }

        public DateTime? NextActionDate { get; set; }

        public string NextDueDescription { get; set; }

        public DateTime? LastUpdate { get; set; }

        public string FileLocation { get; set; }

        public bool IsVip { get; set; }

        public MatterFinancial Financials { get; set; }

        public MatterDates Dates { get; set; }

        /// <summary>
        /// Names this class's own nested RelationshipInclude, the same type that the constructor
        /// registers.
        /// </summary>
        [GraphVariables(typeof(RelationshipInclude))]
        public MatterPartyRelationshipsFragment Relationships { get; set; }

        public MatterTopics Topics { get; set; }

        public class RelationshipInclude : GenericParams
        {
            public RelationshipInclude()
            {
                IncludeClients = true;
                IncludeOtherSide = true;
                // Only this nested type has the other-side solicitor flag. The
                // MatterDetailsFragment version has four flags.
                IncludeOtherSideSolicitor = true;
                IncludeMiscParties = true;
                IncludeResponsibleStaff = true;
            }

            public bool IncludeClients { get; set; }

            public bool IncludeOtherSide { get; set; }

            public bool IncludeOtherSideSolicitor { get; set; }

            public bool IncludeResponsibleStaff { get; set; }

            public bool IncludeMiscParties { get; set; }
        }
    }
}
