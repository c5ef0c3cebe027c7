/*
 * Builds a party's matter list. PartyMattersQuery attaches a name id to partydetails, and
 * PartyMattersFragment lists it as two inline fragments, Individual and Organisation. Each is a
 * PartyMatterContainer whose matters field carries offset and first. E.g. PartyMattersQuery(7, 10,
 * 30) gives partydetails carrying nameId: 7, with "... on Individual" and "... on Organisation"
 * each holding matters (offset: 30, first: 10). PartyMattersMasterQuery and PartyMatters use the
 * same top-level name with MatterSummary items.
 */
using BelvoVio.GraphQL.Client.CommonGraphVariables;
using BelvoVio.GraphQL.Client.Query.Generic;
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Models.Matter;

namespace BelvoVio.GraphQL.Client.Query.Result
{
   public class PartyMatterListFragment : GraphObject
   {
      public int RecordCount { get; set; }
      public IEnumerable<PartyMatterSummaryFragment> Matter { get; set; }
   }

   public class PartyMatterList : GraphObject
   {
      public int RecordCount { get; set; }
      public IEnumerable<MatterSummary> Matter { get; set; }
   }

   public class PartyMatters : GraphObject
   {
      public PartyMatters()
      {
      }

      public PartyMatters(int offset, int first)
      {
         var variables = new Variables
         {
            Offset = offset,
            First = first
         };

         AddVariables(variables);
      }

      [GraphVariables(typeof(Variables))]
      public PartyMatterList Matters { get; set; }

      public class Variables : GenericParams
      {
         /// <summary>
         /// Both ints are always sent, so a zero offset still appears as offset: 0.
         /// </summary>
         public int Offset { get; set; }
         public int First { get; set; }
      }
   }

   public class PartyMatterContainer : GraphObject
   {
      public PartyMatterContainer()
      {
      }

      public PartyMatterContainer(int offset, int first)
      {
         var variables = new Variables
         {
            Offset = offset,
            First = first
         };

         AddVariables(variables);
      }

      [GraphVariables(typeof(Variables))]
      public PartyMatterListFragment Matters { get; set; }

      public class Variables : GenericParams
      {
         public int Offset { get; set; }
         public int First { get; set; }
      }
   }

   public class PartyMattersFragment : GraphObject
   {
      /// <summary>
      /// Leaves both members null; the builder then creates bare containers, so matters carries no
      /// arguments.
      /// </summary>
      public PartyMattersFragment()
      {
      }

      /// <summary>
      /// Takes first before offset while PartyMatterContainer takes offset first; the calls below
      /// swap the order so values match by name.
      /// </summary>
      public PartyMattersFragment(int first, int offset)
      {
         Individual = new PartyMatterContainer(offset, first);
         Organisation = new PartyMatterContainer(offset, first);
      }

      [UnionMember]
      public PartyMatterContainer Individual { get; set; }

      [UnionMember]
      public PartyMatterContainer Organisation { get; set; }
   }

   public class PartyMattersQuery : QueryFragment<PartyMattersMasterQuery>
   {
      public PartyMattersQuery()
      {
      }

      public PartyMattersQuery(int nameId, int first, int offset)
      {
         var nameIdVariables = new NameIdVariables { NameId = nameId };

         AddVariables(nameIdVariables);

         Partydetails = new PartyMattersFragment(first, offset);
      }

      [GraphVariables(typeof(NameIdVariables))]
      public PartyMattersFragment Partydetails { get; set; }
   }

   public class PartyMattersMasterQuery : GraphQuery
   {
      public PartyMatters Partydetails { get; set; }
   }
}
