/*
 * Same shape as ConnectMatterDetailsFragment, minus the settlement, instruction, exchange and
 * next-action fields and the other-side solicitor flag. The constructor registers a
 * RelationshipInclude through AddVariables, and the Relationships property names that type in its
 * GraphVariables attribute. The nested RelationshipInclude starts with all four of its flags true:
 * clients, other side, responsible staff and miscellaneous parties.
 */
using System;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public class MatterDetailsFragment : GraphObject
    {
        public MatterDetailsFragment()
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

        public DateTime? LastUpdate { get; set; }

        public string FileLocation { get; set; }

        public bool IsVip { get; set; }

        public MatterFinancial Financials { get; set; }

        public MatterDates Dates { get; set; }

        [GraphVariables(typeof(RelationshipInclude))]
        public MatterPartyRelationshipsFragment Relationships { get; set; }

        public MatterTopics Topics { get; set; }

        /// <summary>
        /// Shares its name with the nested type in ConnectMatterDetailsFragment but is a distinct
        /// type, so code outside either class must qualify it with the outer class name.
        /// </summary>
        public class RelationshipInclude : GenericParams
        {
            public RelationshipInclude()
            {
                IncludeClients = true;
                IncludeOtherSide = true;
                IncludeResponsibleStaff = true;
                IncludeMiscParties = true;
            }

            public bool IncludeClients { get; set; }

            public bool IncludeOtherSide { get; set; }

            public bool IncludeResponsibleStaff { get; set; }

            public bool IncludeMiscParties { get; set; }
        }
    }
}
