/*
 * A query whose only selection is NoteSubjects, with no variables.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Query
{
    public class NoteSubjectQuery : GraphQuery
    {
        public NoteSubjects NoteSubjects { get; set; }
    }
}
