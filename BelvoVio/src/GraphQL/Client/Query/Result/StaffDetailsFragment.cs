/*
 * Result object for staff details, with the staff fragment marked as a union member and __typename
 * naming the returned type.
 */
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
    public class StaffDetailsFragment : GraphObject
    {
        [UnionMember]
        public StaffFragment Staff { get; set; }

        public string __typename { get; set; }
    }
}
