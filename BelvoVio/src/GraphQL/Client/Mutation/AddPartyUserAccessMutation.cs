/*
 * Defines a mutation that sends one name ID and receives a string in AddUserPartyAccessActivity.
 * The empty constructor serves the new() constraint in GraphClient, and the other registers the ID
 * through AddVariables.
 */
namespace BelvoVio.GraphQL.Client.Mutation
{
    using BelvoVio.GraphQL.Client.Query.Generic;

    public class AddPartyUserAccessMutation : GraphMutation
    {
        [GraphVariables(typeof(Variables))]
        public string AddUserPartyAccessActivity { get; set; }

        public AddPartyUserAccessMutation()
        {

        }

        public AddPartyUserAccessMutation(int nameId)
        {
            var variables = new Variables(nameId);
            AddVariables(variables);
        }

        public new class Variables : GenericParams
        {
            public Variables(int nameId)
            {
                NameId = nameId;
            }

            public int NameId { get; set; }
        }
    }
}
