/*
 * One email address of a party, with its owning PartyId, a type label and a sequence number.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public class EmailAddress : GraphObject
    {
        public int PartyId { get; set; }
        public string Type { get; set; }

        public string Email { get; set; }

        public int Sequence { get; set; }
    }
}
