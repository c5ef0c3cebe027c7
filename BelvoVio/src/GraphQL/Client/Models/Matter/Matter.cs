/*
 * Describes one matter as flat fields plus six nested groups: financials, dates, relationships,
 * topics, documents and messages. Dates that may be absent are nullable DateTime, so a missing
 * date reads as null rather than DateTime.MinValue. InProgress and IsVip are plain bools and stay
 * false unless set.
 */
using System;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    /// <summary>
    /// A matter's details as replies to the detail, message and document queries fill it; it is
    /// never built into query text.
    /// </summary>
    public class Matter : GraphObject
    {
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

        public string FIRBStatus { get; set; }

        public DateTime? SettlementDate { get; set; }

        public DateTime? InstructionDate { get; set; }

        public DateTime? ExchangeDate { get; set; }

        public DateTime? NextActionDate { get; set; }

        public string NextDueDescription { get; set; }

        public DateTime? LastUpdate { get; set; }

        public string FileLocation { get; set; }

        public bool IsVip { get; set; }

        /// <summary>
        /// These nested groups stay null until something assigns them, so code reading Financials,
        /// Dates or the others has to allow for null when a reply did not include that group.
        /// </summary>
        public MatterFinancial Financials { get; set; }

        public MatterDates Dates { get; set; }

        public MatterPartyRelationships Relationships { get; set; }

        public MatterTopics Topics { get; set; }

        public MatterDocuments Documents { get; set; }

        public MatterMessages Messages { get; set; }
    }
}
