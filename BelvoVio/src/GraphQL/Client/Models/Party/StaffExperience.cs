/*
 * One experience row linking a staff PartyId to a role and a matter type, with a matter count and
 * a latest date. RecentExperienceDate is non-nullable, so if it is never set it reads as
 * DateTime.MinValue.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using System;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public class StaffExperience : GraphObject
    {
        public int PartyId { get; set; }

        public int NameTypeId { get; set; }

        public string StaffRole { get; set; }

        public int MatterTypeId { get; set; }

        public string MatterType { get; set; }

        public int MatterCount { get; set; }

        public DateTime RecentExperienceDate { get; set; }
    }
}
