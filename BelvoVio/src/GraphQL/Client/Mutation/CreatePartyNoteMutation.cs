/*
 * Defines a mutation that sends a note for a name ID and receives a bool in
 * CreatePendingPartyComment.
 */
namespace BelvoVio.GraphQL.Client.Mutation
{
    using BelvoVio.GraphQL.Client.CommonGraphVariables;
    using BelvoVio.GraphQL.Client.Query.Generic;

    public class CreatePartyNoteMutation : GraphMutation
    {
        [GraphVariables(typeof(Variables))]
        public bool CreatePendingPartyComment { get; set; }

        public CreatePartyNoteMutation()
        {

        }

        /// <summary>
        /// NameId is a settable member inherited from NameIdVariables; matterId and reference are
        /// optional and stay null when omitted.
        /// </summary>
        public CreatePartyNoteMutation(int nameId, string subject, string comment, int? matterId = null, string reference = null)
        {
            var variables = new Variables() { Comment = comment, Subject = subject, NameId = nameId, MatterId = matterId, Reference = reference};
            AddVariables(variables);
        }

        public new class Variables : NameIdVariables
        {
            public string Subject { get; set; }
            public string Comment { get; set; }
            public int? MatterId { get; set; }
            public string Reference { set; get; }
        }
    }
}
