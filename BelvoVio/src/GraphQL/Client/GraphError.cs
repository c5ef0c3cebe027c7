/*
 * Represents an error as a graph object whose only own data is a message.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client
{
    public class GraphError : GraphObject
    {
        public string Message { get; set; }

        /// <summary>
        /// Leaves Message null until it is assigned.
        /// </summary>
        public GraphError()
        {
        }

        public GraphError(string error)
        {
            Message = error;
        }
    }
}
