namespace BelvoVio.GraphQL.Client.Query.Generic
{
   /// <summary>
   /// Add one of these derived GraphQLobjects to a C# object as a member to add a fragment to the generated query
   /// </summary>
   public class QueryFragment<T> : GraphQuery where T : GraphObject { }
}
