/*
 * Defines a mutation that sends a subject, comment, matter ID and internal flag, receiving a bool
 * in CreatePendingComment.
 */
namespace BelvoVio.GraphQL.Client.Mutation
{
    using BelvoVio.GraphQL.Client.Query.Generic;

    public class CreateMatterNoteMutation : GraphMutation
    {
        [GraphVariables(typeof(Variables))]
        public bool CreatePendingComment{ get; set; }

        public CreateMatterNoteMutation()
        {

        }

        public CreateMatterNoteMutation(int matterId, string subject, string comment, bool forInternal)
        {
            // The forInternal argument lands in IsInternal; Variables has no constructor of its
            // own, so it is filled through an initializer.
            var variables = new Variables() {Comment = comment, Subject = subject, MatterId = matterId, IsInternal = forInternal};
            AddVariables(variables);
        }

        public new class Variables : GenericParams
        {
            public string Subject { get; set; }
            public string Comment { get; set; }
            public int MatterId { get; set; }
            public bool IsInternal { get; set; }
        }
    }
}
