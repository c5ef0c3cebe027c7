/*
 * One phone number of a party: the owning PartyId, a type label, the number, an extension and a
 * sequence number.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public class PhoneNumber : GraphObject
    {
        public int PartyId { get; set; }

        public string Type { get; set; }

        public string Number { get; set; }

        public string Extension { get; set; }

        public int Sequence { get; set; }
    }
}
