using BelvoVio.GraphQL.Client.CommonGraphVariables;
using BelvoVio.GraphQL.Client.Models.User;
using BelvoVio.GraphQL.Client.Query.Generic;
using Newtonsoft.Json;

namespace BelvoVio.GraphQL.Client.Query
{
    /// <summary>
    /// The download address of one of a party's documents; convertMail asks for a mail item as a
    /// readable file.
    /// </summary>
    public class PartyDocumentUrlQuery : GraphQuery
    {
        public PartyDocumentUrlQuery()
        {
        }

        public PartyDocumentUrlQuery(int nameId, int documentId, bool convertMail)
        {
            AddVariables(new NameIdVariables { NameId = nameId });
            Partydetails = new UrlObject(documentId, convertMail);
        }

        /// <summary>
        /// Spelled so that the field goes out as partydetails, like the other party queries.
        /// </summary>
        [GraphVariables(typeof(NameIdVariables))]
        public UrlObject Partydetails { get; set; }

        [IgnoreInGraphQL, JsonIgnore]
        public UrlObject PartyDetails => Partydetails;
    }
}
