using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.BelvoVio.Domain.Client.Services;

namespace MelnoMex.BelvoVio.Domain.Client.Configuration
{
    /// <summary>
    /// Where a tenant's services live: the hosts and the base urls built from them.
    /// </summary>
    public interface IBelvoVioServicesConfiguration : IBelvoVioServiceHostConfiguration, IAuthenticationServiceConfiguration
    {
        string BelvoVioServicesHost { get; }

        string BelvoVioSupportHost { get; }
    }
}
