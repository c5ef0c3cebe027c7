using MelnoMex.BelvoVio.Client.App.Model;
using MelnoMex.BelvoVio.Domain.Client.Matter.Model;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    /// <summary>
    /// Synchronised firm of one tenant: its roles, users, staff, matter security rules and lookup
    /// settings.
    /// </summary>
    public interface IRvdFirm
    {
        RvRole[] Roles { get; }
        RvUser[] Users { get; }
        RvStaffMember[] Staff { get; }
        RvMatterSecurityRule[] MatterSecurity { get; }
        RvLookupSetting[] LookupSettings { get; }
    }
}
