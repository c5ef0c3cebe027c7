/*
 * A fragment of StaffMasterQuery that selects a party's staff details by name id. The int
 * constructor adds NameIdVariables, the type the GraphVariables attribute on Partydetails names.
 * Without an id, no variables are added.
 */
using BelvoVio.GraphQL.Client.CommonGraphVariables;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Query
{
    public class StaffDetailsQuery : QueryFragment<StaffMasterQuery>
    {
        public StaffDetailsQuery()
        {
        }

        public StaffDetailsQuery(int nameId)
        {
            AddVariables(new NameIdVariables { NameId = nameId });
        }

        [GraphVariables(typeof(NameIdVariables))]
        public StaffDetailsFragment Partydetails { get; set; }
    }
}
