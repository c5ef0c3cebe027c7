/*
 * Pairs an optional ID with text; only subclasses can set either.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Model
{
    public abstract class RvLookupString
    {
        public int? ID { get; protected set; }
        public string StringValue { get; protected set; }
    }
}
