/*
 * Defines a query on a tenant and user name that returns setting metadata, and it can also be
 * built with no tenant or user.
 */
using MelnoMex.BelvoVio.Client.App;
using MelnoMex.BelvoVio.Client.Querys;

namespace MelnoMex.BelvoVio.Domain.Client
{
    public class LookupFirmSettings : UserQry<SettingMeta[]>
    {
        public LookupFirmSettings() : base(null, null)
        {
        }

        public LookupFirmSettings(string tenant, string userName) : base(tenant, userName)
        {
        }

    }
}
