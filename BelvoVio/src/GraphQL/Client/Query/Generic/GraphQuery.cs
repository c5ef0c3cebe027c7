using Newtonsoft.Json;

namespace BelvoVio.GraphQL.Client.Query.Generic
{
   public class GraphQuery : GraphObject
   {
      /// <summary>
      /// Never sent and stays null, so it does not count as data in a reply.
      /// </summary>
      [JsonIgnore]
      public string QueryName { get; set; }
   }
}
