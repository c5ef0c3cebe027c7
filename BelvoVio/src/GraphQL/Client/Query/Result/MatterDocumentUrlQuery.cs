/*
 * Requests a document URL under "matter (id: N)". The document id and the convertMail flag are
 * passed to UrlObject rather than sent as arguments here.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Models.User;
using BelvoVio.GraphQL.Client.Query.CommonGraphVariables;

namespace BelvoVio.GraphQL.Client.Query.Result
{
   public class MatterDocumentUrlQuery : GraphQuery
   {
      public MatterDocumentUrlQuery()
      {
      }

      public MatterDocumentUrlQuery(int matterId, int documentId, bool convertMail)
      {
         AddVariables(new IdVariables { Id = matterId });

         Matter = new UrlObject(documentId, convertMail);
      }

      [GraphVariables(typeof(IdVariables))]
      public UrlObject Matter { get; set; }
   }
}
