/*
 * A party message with name parts, author, reference, subject, text and two timestamps,
 * implementing IAggregateMessage through two computed getters.
 */
using BelvoVio.GraphQL.Client.Models.Formatters;
using BelvoVio.GraphQL.Client.Query.Generic;
using System;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public class PartyMessage : GraphObject, IAggregateMessage
    {
        public int PartyId { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string Title { get; set; }

        public string EnteredBy { get; set; }

        public string Reference { get; set; }

        public string Subject { get; set; }

        public string Text { get; set; }

        public DateTimeOffset? TextDate { get; set; }

        public DateTimeOffset? LastUpdate { get; set; }

        /// <summary>
        /// Falls back to LastUpdate when TextDate is null. For example, TextDate null with
        /// LastUpdate set gives LastUpdate, and both null gives null.
        /// </summary>
        [IgnoreInGraphQL]
        public DateTimeOffset? Date => TextDate ?? LastUpdate;

        /// <summary>
        /// Returns Text unchanged under another name.
        /// </summary>
        [IgnoreInGraphQL]
        public string Comment => Text;
    }
}
