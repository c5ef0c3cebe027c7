/*
 * Two matter-detail queries share the shape of MatterMasterQuery. Their id constructors attach
 * IdVariables, so matter is sent as "matter (id: 42)", and they build Options from the same id.
 * The parameterless constructors attach nothing, so matter goes without arguments.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.CommonGraphVariables;
using BelvoVio.GraphQL.Client.Models.Matter;

namespace BelvoVio.GraphQL.Client.Query.Result
{
   public class MatterDetailQuery : QueryFragment<MatterMasterQuery>
   {
      public MatterDetailQuery()
      {
      }

      public MatterDetailQuery(int matterId)
      {
         var idVariables = new IdVariables { Id = matterId };

         AddVariables(idVariables);

         Options = new Options(matterId);

         Matter = new MatterDetailsFragment();
      }

      [GraphVariables(typeof(IdVariables))]
      public MatterDetailsFragment Matter { get; set; }

      /// <summary>
      /// Untagged, so any arguments it carries come from its own VariableList when the builder
      /// recurses into it.
      /// </summary>
      public Options Options { get; set; }
   }

   public class ConnectMatterDetailQuery : QueryFragment<MatterMasterQuery>
   {
      public ConnectMatterDetailQuery()
      {
      }

      public ConnectMatterDetailQuery(int matterId)
      {
         var idVariables = new IdVariables { Id = matterId };

         AddVariables(idVariables);

         Options = new Options(matterId);
      }

      [GraphVariables(typeof(IdVariables))]
      public ConnectMatterDetailsFragment Matter { get; set; }

      public Options Options { get; set; }
   }

   public class MatterMasterQuery : GraphQuery
   {
      public Matter Matter { get; set; }

      public Options Options { get; set; }
   }
}
