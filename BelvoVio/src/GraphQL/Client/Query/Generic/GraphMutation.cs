/*
 * An empty GraphObject subclass. It adds no members, so everything it does comes from GraphObject.
 */
namespace BelvoVio.GraphQL.Client.Query.Generic
{
   public class GraphMutation : GraphObject
   {
   }
}
