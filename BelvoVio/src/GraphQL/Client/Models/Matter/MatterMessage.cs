using System;
using BelvoVio.GraphQL.Client.Models.Formatters;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    public class MatterMessage : GraphObject, IAggregateMessage
    {
        public int MatterId { get; set; }

        public string Subject { get; set; }

        public string Comment { get; set; }

        public string Title { get; set; }

        public string EnteredBy { get; set; }

        /// <summary>
        /// A MatterMessageSource value.
        /// </summary>
        public int Source { get; set; }

        public DateTimeOffset? Date { get; set; }

        /// <summary>
        /// An internal note, seen by staff only.
        /// </summary>
        public bool IsInternal()
        {
            return Source == (int)MatterMessageSource.Internal;
        }

        /// <summary>
        /// Written by the firm (a note or a message), not by someone outside it.
        /// </summary>
        public bool PublishedByInternal()
        {
            return Source != (int)MatterMessageSource.External;
        }
    }
}
