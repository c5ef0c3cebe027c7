/*
 * Staff extends Individual with qualification, staff code, an active flag and experience records,
 * and overrides PartyType again. StaffFragment carries the same extra fields over
 * IndividualContactFragment, so it has names and contact lists but no Id.
 */
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public class Staff : Individual
    {
        public string Qualification { get; set; }

        public string StaffCode { get; set; }

        public bool IsActive { get; set; }

        public IEnumerable<StaffExperience> StaffExperience { get; set; }

        /// <summary>
        /// Overrides Individual's override, so a Staff instance reports Staff even when held as an
        /// Individual or a Party.
        /// </summary>
        [IgnoreInGraphQL]
        public override PartyType PartyType => PartyType.Staff;
    }

    public class StaffFragment : IndividualContactFragment
    {
        public string Qualification { get; set; }

        public string StaffCode { get; set; }

        public bool IsActive { get; set; }

        public IEnumerable<StaffExperience> StaffExperience { get; set; }
    }
}
