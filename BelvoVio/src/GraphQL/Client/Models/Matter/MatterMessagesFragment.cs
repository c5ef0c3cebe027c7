/*
 * Message-list model for a matter, built either with no variables or with paging variables taken
 * from a ContinuationToken and a filter.
 */
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.CommonGraphVariables;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public class MatterMessagesFragment : GraphObject
    {
        public MatterMessagesFragment()
        {
        }

        /// <summary>
        /// Uses ListVariables directly with no type filter, mapping PageSize to First and
        /// StartIndex to Offset. Unlike Documents, Messages carries no GraphVariables attribute.
        /// </summary>
        public MatterMessagesFragment(ContinuationToken continuation, string filter)
        {
            AddVariables(new ListVariables(null)
            {
                Filter = filter,
                First = continuation.PageSize,
                Offset = continuation.StartIndex
            });
        }

        public MatterMessages Messages { get; set; }
    }
}
