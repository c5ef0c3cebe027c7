/*
 * A GraphQL query object with a Guid id and its list of variables.
 */
using System;
using System.Collections.Generic;

namespace BelvoVio.GraphQL.Client.Query.Generic
{
    public interface IGraphObject
    {
        Guid QueryId { get; }

        List<GenericParams> VariableList { get; }
    }
}
