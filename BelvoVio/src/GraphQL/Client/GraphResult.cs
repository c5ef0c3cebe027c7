/*
 * Holds a deserialized GraphQL reply: the typed data and any server errors, which stay null when
 * the reply carries none.
 */
namespace BelvoVio.GraphQL.Client
{
    using System.Collections.Generic;
    using BelvoVio.GraphQL.Client.Query.Generic;

    public class GraphResult<T> where T : IGraphObject
    {
        public GraphResult()
        {
        }

        public GraphResult(T data)
        {
            Data = data;
        }

        public T Data { get; set; }

        public IEnumerable<GraphError> Errors { get; set; }
    }
}
