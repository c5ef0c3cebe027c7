/*
 * Holds a firm's contact details as five plain strings: name, email, phone, address and website.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Firm
{
    public class FirmContact : GraphObject
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string Address { get; set; }

        public string Website { get; set; }
    }
}
