/*
 * Lookup query for note subjects. The lookup type description defaults to client and matter note
 * subjects, but the tenant overload lets callers pass another; the parameterless form uses a null
 * tenant.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries
{
    using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;
    using MelnoMex.BelvoVio.Domain.Timesheet.Queries;

    public class LookupNoteSubjects : LookupStrings<MelnoMex.BelvoVio.Client.App.Name.Model.RvNoteSubject>
    {
        public LookupNoteSubjects(string tenant, string lookupTypeDescription = "Client and Matter Note Subjects")
            :base(tenant, lookupTypeDescription)
        { }

        public LookupNoteSubjects()
            :base(null, "Client and Matter Note Subjects")
        { }
    }

}
