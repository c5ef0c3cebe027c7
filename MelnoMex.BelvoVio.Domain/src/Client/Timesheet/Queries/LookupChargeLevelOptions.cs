/*
 * Lookup query for charge level options, fixed to the "Charge Level Options" lookup type; the
 * tenant is null unless given.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries
{
    using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;
    using MelnoMex.BelvoVio.Domain.Timesheet.Queries;

    public class LookupChargeLevelOptions : LookupStrings<RvChargeLevelOption>
    {
        public LookupChargeLevelOptions() : base(null, "Charge Level Options")
        {
        }

        public LookupChargeLevelOptions(string tenant) : base(tenant, "Charge Level Options") { }
    }
}
