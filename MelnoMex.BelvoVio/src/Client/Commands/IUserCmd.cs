using MelnoMex.BelvoVio.Domain.Data.Commands;

namespace MelnoMex.BelvoVio.Client.Commands
{
    /// <summary>
    /// A command run on behalf of one user of one tenant.
    /// </summary>
    public interface IUserCmd : IRequireTenantContext, IRequireUserContext
    {
    }
}
