/*
 * Defines a mutation that sends a list of timeslip IDs and receives a nullable bool in
 * SubmitMultipleTimeslips.
 */
namespace BelvoVio.GraphQL.Client.Mutation
{
    using System.Collections.Generic;
    using System.Linq;
    using BelvoVio.GraphQL.Client.Query.Generic;

    public class SubmitMultipleTimeslipsMutation : GraphMutation
    {
        [GraphVariables(typeof(Variables))]
        public bool? SubmitMultipleTimeslips { get; set; }

        public SubmitMultipleTimeslipsMutation()
        {

        }

        public SubmitMultipleTimeslipsMutation(IEnumerable<int> timeslipIds)
        {
            // ToList copies the IDs when the object is built, so a lazy sequence is enumerated
            // once, here; a null argument throws ArgumentNullException.
            var mutationVariables = new Variables {TimesheetIds = timeslipIds.ToList()};
            AddVariables(mutationVariables);
        }

        public new class Variables : GenericParams
        {
            public List<int> TimesheetIds { get; set; }
        }
    }
}
