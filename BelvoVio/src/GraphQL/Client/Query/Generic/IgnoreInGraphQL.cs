using System;

namespace BelvoVio.GraphQL.Client.Query.Generic
{
   /// <summary>
   /// Add this attribute to the properties of your GraphObject child classes if they should *not* be added
   /// to the query string.
   /// </summary>
   [AttributeUsage(AttributeTargets.Property)]
   public class IgnoreInGraphQL : Attribute
   {
      /// <summary>
      /// Marks a property to be skipped entirely when the query text is built.
      /// </summary>
      public IgnoreInGraphQL()
      {
      }
   }
}
