using System;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Formatters
{
    /// <summary>
    /// Fields shared by matter and party documents.
    /// </summary>
    public class Document : GraphObject
    {
        public int DocumentId { get; set; }

        public string Title { get; set; }

        public string Type { get; set; }

        public DateTime? CreationDate { get; set; }
    }
}
