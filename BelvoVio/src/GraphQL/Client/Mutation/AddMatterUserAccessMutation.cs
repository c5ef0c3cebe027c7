/*
 * Defines a mutation that sends one matter ID and receives a string in
 * AddUserMatterAccessActivity. The empty constructor serves the new() constraint in GraphClient,
 * and the other registers the ID through AddVariables.
 */
namespace BelvoVio.GraphQL.Client.Mutation
{
    using BelvoVio.GraphQL.Client.Query.Generic;

    public class AddMatterUserAccessMutation : GraphMutation
    {
        [GraphVariables(typeof(Variables))]
        public string AddUserMatterAccessActivity { get; set; }

        public AddMatterUserAccessMutation()
        {

        }

        public AddMatterUserAccessMutation(int matterId)
        {
            var variables = new Variables(matterId);
            AddVariables(variables);
        }

        public new class Variables : GenericParams
        {
            public Variables(int matterId)
            {
                MatterId = matterId;
            }

            public int MatterId { get; set; }
        }
    }
}
