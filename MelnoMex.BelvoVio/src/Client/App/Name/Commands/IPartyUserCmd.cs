using MelnoMex.BelvoVio.Domain.Data.Commands;

namespace MelnoMex.BelvoVio.Client.App.Name.Commands
{
    /// <summary>
    /// A command or query about one party (NameKey), run on behalf of a user of a tenant.
    /// </summary>
    public interface IPartyUserCmd : IRequireTenantContext, IRequireUserContext
    {
        string NameKey { get; }
    }
}
