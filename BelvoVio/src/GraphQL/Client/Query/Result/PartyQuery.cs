/*
 * Party detail and document queries shaped like PartyMasterQuery. A name id is attached to
 * partydetails, under which Individual and Organisation are requested as inline fragments, with
 * __typename telling which one came back. PartyMasterQuery exposes whichever of the two is set
 * through PartyDetails, which is kept out of the query.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.CommonGraphVariables;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Models.Matter;

namespace BelvoVio.GraphQL.Client.Query.Result
{
   public class PartyDetailsFragment : GraphObject
   {
      /// <summary>
      /// A leaf field; Uncapitalize leaves the leading underscore unchanged, so it is sent as
      /// __typename.
      /// </summary>
      public string __typename { get; set; }

      [UnionMember]
      public IndividualDetailsFragment Individual { get; set; }

      [UnionMember]
      public OrganisationDetailsFragment Organisation { get; set; }
   }

   public class PartyDetailsQuery : QueryFragment<PartyMasterQuery>
   {
      public PartyDetailsQuery()
      {
         Options = new Options();
      }

      public PartyDetailsQuery(int nameId)
      {
         // Partydetails stays null, so the builder creates a new PartyDetailsFragment to list its
         // fields. Options is also left unset here, unlike in the parameterless constructor.
         var nameVariables = new NameIdVariables { NameId = nameId };

         AddVariables(nameVariables);
      }

      [GraphVariables(typeof(NameIdVariables))]
      public PartyDetailsFragment Partydetails { get; set; }

      public Options Options { get; set; }
   }

   public class PartyDocumentsContainer : GraphQuery
   {
      public string __typename { get; set; }

      [UnionMember]
      public PartyDocumentsFragment Individual { get; set; }

      [UnionMember]
      public PartyDocumentsFragment Organisation { get; set; }
   }

   public class PartyDocumentsQuery : QueryFragment<PartyMasterQuery>
   {
      public PartyDocumentsQuery()
      {
      }

      public PartyDocumentsQuery(int nameId)
      {
         var nameVariables = new NameIdVariables { NameId = nameId };

         AddVariables(nameVariables);
      }

      [GraphVariables(typeof(NameIdVariables))]
      public PartyDocumentsContainer Partydetails { get; set; }
   }

   public class PartyMasterQuery : GraphQuery
   {
      [UnionMember]
      public Individual Individual { get; set; }

      [UnionMember]
      public Organisation Organisation { get; set; }

      [IgnoreInGraphQL]
      public Party PartyDetails
      {
         // Prefers Individual and falls back to Organisation, which is null when neither is set.
         get
         {
            if (Individual != null)
            {
               return Individual;
            }
            else
            {
               return Organisation;
            }
         }
      }

      public Options Options { get; set; }
   }
}
