/*
 * Asks for one matter's messages by matter id. The int constructor attaches IdVariables to the
 * query, and the GraphVariables attribute on Matter names IdVariables for that selection. The
 * empty constructor attaches no variables.
 */
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Query.CommonGraphVariables;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query
{
    /// <summary>
    /// All messages and notes of one matter.
    /// </summary>
    public class MatterMessageQuery : GraphQuery
    {
        public MatterMessageQuery()
        {
        }

        public MatterMessageQuery(int matterId)
        {
            AddVariables(new IdVariables { Id = matterId });
        }

        [GraphVariables(typeof(IdVariables))]
        public MatterMessagesFragment Matter { get; set; }
    }
}
