/*
 * Read-only view of a message used for formatting: an optional date, subject, comment, title and
 * who entered it.
 */
using System;

namespace BelvoVio.GraphQL.Client.Models.Formatters
{
    public interface IAggregateMessage
    {
        DateTimeOffset? Date { get; }
        string Subject { get; }
        string Comment { get; }
        string Title { get; }
        string EnteredBy { get; }
    }
}
