/*
 * Exposes the inherited lookup text as a default timeslip narrative, read-only to callers.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Model
{
    public class RvDefaultTimeslipNarrative : RvLookupString
    {
        public string DefaultTimeslipNarrative { get { return StringValue; } }

        public RvDefaultTimeslipNarrative()
        {
        }
    }
}
