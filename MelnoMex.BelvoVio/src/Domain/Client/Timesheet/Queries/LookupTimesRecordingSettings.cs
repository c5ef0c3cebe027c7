/*
 * Asks for the user's time-recording settings as a SettingMeta array; the parameterless form
 * passes a null tenant and user name to the base.
 */
using MelnoMex.Interfaces.Client.Reactive;
using MelnoMex.BelvoVio.Client.App;
using MelnoMex.BelvoVio.Client.Querys;
using MelnoMex.BelvoVio.Client.App.Matter.Model;

namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries
{
    
    public class LookupTimesRecordingSettings : UserQry<SettingMeta[]>
    {

        public LookupTimesRecordingSettings()
            : base(null, null)
        {
        }

        public LookupTimesRecordingSettings(string tenant, string userName)
            : base(tenant, userName)
        {
        }
    }
}
