using System;

namespace BelvoVio.GraphQL.Client.Query.Generic
{
   /// <summary>
   /// This is to be used on a property to say that its field takes as arguments the values of the
   /// GenericParams object of this type that was added to the class implementing IGraphObject,
   /// for example through:
   /// 
   ///   queryObject.AddVariables(new IdVariables() { Id =xyz });
   /// </summary>
   [AttributeUsage(AttributeTargets.Property)]
   public class GraphVariables : Attribute
   {
      /// <summary>
      /// The type given must match the exact runtime type of the parameter object added to the
      /// owning query.
      /// </summary>
      public GraphVariables(Type attachingType)
      {
         AttachingType = attachingType;
      }

      public Type AttachingType { get; set; }
   }
}
