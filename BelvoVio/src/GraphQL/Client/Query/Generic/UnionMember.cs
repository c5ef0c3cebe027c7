using System;

namespace BelvoVio.GraphQL.Client.Query.Generic
{
   /// <summary>
   /// This is for use with interface types where we need to define an InlineFragment as part of the GraphObject to string function,
   /// and we don't want to store the same data in both fields, so we can add this method with custom query string to do a lookup
   /// similar to:
   /// 
   /// public BaseClass Type { get { return LinkedObject; } }
   /// 
   /// Where the LinkedObject has a field like
   /// 
   ///   [UnionMember]
   ///   public Class1 Class1 { get; set; }
   /// 
   ///   [UnionMember]
   ///   public Class2 Class2 { get; set; }
   ///   
   ///   public string __typename { get; set; }
   /// 
   /// and
   /// 
   ///   public class Class1 : BaseClass
   ///   {
   ///      public string Field1 { get; set; }
   ///   }
   ///   
   ///   public class Class2 : BaseClass
   ///   {
   ///      public string Field2 { get; set; }
   ///      public int Field3 { get; set; }
   ///   }
   /// 
   /// This should generate a string resembling:
   /// 
   ///   {
   ///      ... on Class1
   ///      {
   ///         field1
   ///      }
   ///      ... on Class2
   ///      {
   ///         field2
   ///         field3
   ///      }
   ///   }
   /// </summary>
   [AttributeUsage(AttributeTargets.Property)]
   public class UnionMember : Attribute
   {
      /// <summary>
      /// Marks a property to be emitted as "... on PropertyName" instead of a plain field.
      /// </summary>
      public UnionMember()
      {
      }
   }
}
