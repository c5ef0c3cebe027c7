using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query
{
    /// <summary>
    /// The shape a staff details reply is read into; Staff is filled from the partydetails reply
    /// whose __typename is Staff.
    /// </summary>
    public class StaffMasterQuery : GraphQuery
    {
        [UnionMember]
        public Staff Staff { get; set; }
    }
}
