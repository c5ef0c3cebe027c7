using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query
{
    /// <summary>
    /// A subject a note can be filed under.
    /// </summary>
    public class NoteSubject : GraphObject
    {
        public string StringValue { get; set; }
    }
}
