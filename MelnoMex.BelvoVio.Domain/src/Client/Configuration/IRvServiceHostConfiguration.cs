/*
 * Host configuration contract: switch central authentication on or off, set the services
 * configuration, and observe it for a tenant, which defaults to null.
 */
using System;
using MelnoMex.BelvoVio.Domain.Client.Services;

namespace MelnoMex.BelvoVio.Domain.Client.Configuration
{
    public interface IRvServiceHostConfiguration
    {
        void UseCentralAuthentication(bool shouldUse);
        IObservable<IBelvoVioServicesConfiguration> MonitorConfiguration(string tenant = null);
        void SetConfiguration(IBelvoVioServicesConfiguration cfg);
    }
}
