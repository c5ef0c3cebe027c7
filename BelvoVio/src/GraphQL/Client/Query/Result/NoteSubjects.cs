/*
 * Wraps a NoteSubject list, requested as a noteSubject field under this object.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using System.Collections.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
   public class NoteSubjects : GraphObject
   {
      public List<NoteSubject> NoteSubject { get; set; }
   }
}
