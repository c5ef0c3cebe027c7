/*
 * Asks for a user's settings as a SettingMeta array; the parameterless form passes a null tenant
 * and user name.
 */
using MelnoMex.Interfaces.Client.Reactive;
using MelnoMex.BelvoVio.Client.App;
using MelnoMex.BelvoVio.Client.Querys;
using MelnoMex.BelvoVio.Client.App.Matter.Model;

namespace MelnoMex.BelvoVio.Domain.Client.User.Queries
{
    
    public class LookupUserSettings : UserQry<SettingMeta[]>
    {

        public LookupUserSettings()
            : base(null, null)
        {
        }

        public LookupUserSettings(string tenant, string userName)
            : base(tenant, userName)
        {
        }
    }
}
