using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BelvoVio.GraphQL.Client.Query.Generic
{
   /// <summary>
   /// Base of every query, mutation and result object. Its only public members are the two the
   /// builder skips, so it adds no field to the query text.
   /// </summary>
   public class GraphObject : IGraphObject
   {
      public GraphObject()
      {
         QueryId = Guid.NewGuid();
         VariableList = new List<GenericParams>();
      }

      [JsonIgnore]
      public Guid QueryId { get; set; }

      [JsonIgnore]
      public List<GenericParams> VariableList { get; }

      /// <summary>
      /// Reply fields with no matching property, such as a union field read into its members.
      /// </summary>
      [JsonExtensionData(WriteData = false)]
      private IDictionary<string, JToken> _unmapped;

      public void AddVariables(GenericParams variables)
      {
         VariableList.Add(variables);
      }

      /// <summary>
      /// A union reply such as "partydetails": { "__typename": "Individual", ... } has no property
      /// of its own here; it fills the [UnionMember] property named after its __typename.
      /// </summary>
      [OnDeserialized]
      private void FillUnionMembers(StreamingContext context)
      {
         if (_unmapped == null)
            return;

         foreach (JObject value in _unmapped.Values.OfType<JObject>())
         {
            string typeName = (string)value["__typename"];
            PropertyInfo member = GetType().GetProperties().FirstOrDefault(p =>
               p.Name == typeName && p.GetCustomAttributes().OfType<UnionMember>().Any());

            member?.SetValue(this, value.ToObject(member.PropertyType));
         }
      }
   }
}
