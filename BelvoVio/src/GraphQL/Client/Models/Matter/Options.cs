using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    /// <summary>
    /// Which matter pages the user may see; with a matter id they are worked out for that matter.
    /// </summary>
    public class Options : GraphObject
    {
        public Options()
        {
        }

        public Options(int matterId)
        {
            AddVariables(new Variables { MatterId = matterId });
        }

        [GraphVariables(typeof(Variables))]
        public MatterOptions MatterOptions { get; set; }

        public class Variables : GenericParams
        {
            public int MatterId { get; set; }
        }
    }
}
