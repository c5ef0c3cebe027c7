/*
 * Requests the document type list. With no items, the builder uses a new DocumentType, giving a
 * selection like documentTypes { documentType { type } }.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using System.Collections.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
   public class MatterDocumentTypeQuery: GraphQuery
   {
      public MatterDocumentTypeQuery()
      {
      }
      public DocumentTypes DocumentTypes { get; set; }
   }

   public class DocumentTypes: GraphObject
   {
      public List<DocumentType> DocumentType { get; set; }
   }
   public class DocumentType: GraphObject
   {
      public string Type { get; set; }
   }
}
