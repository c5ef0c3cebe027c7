/*
 * Exposes the inherited lookup string under the name Subject.
 */
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;

namespace MelnoMex.BelvoVio.Client.App.Name.Model
{
    public class RvNoteSubject : RvLookupString
    {
        /// <summary>
        /// Read-only alias: it reads StringValue and has no setter.
        /// </summary>
        public string Subject { get { return StringValue; } }
    }
}
