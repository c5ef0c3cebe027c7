/*
 * Exposes the inherited lookup text under a charge-level name, read-only to callers.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Model
{
    public class RvChargeLevelOption : RvLookupString
    {
        public string ChargeLevelOption { get { return StringValue; } }

        public RvChargeLevelOption()
        {
        }
    }
}
