namespace BelvoVio.GraphQL.Client.Query.Generic
{
   /// <summary>
   /// Base of every argument bag: each public property a subclass declares becomes an argument,
   /// so this base declares none.
   /// </summary>
   public abstract class GenericParams
   {
   }
}
