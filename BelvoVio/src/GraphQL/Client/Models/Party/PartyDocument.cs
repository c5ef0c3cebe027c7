/*
 * A Document tied to its party through PartyId. Party and PartyDocumentsFragment list these.
 */
using BelvoVio.GraphQL.Client.Models.Formatters;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public class PartyDocument : Document
    {
        public int PartyId { get; set; }
    }
}
