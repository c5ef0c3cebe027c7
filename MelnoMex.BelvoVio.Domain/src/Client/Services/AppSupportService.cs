/*
 * Support service client whose base URL follows the host configuration, switching to the latest
 * SupportServicesBaseUrl each time a configuration is emitted.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    using System;

    using Autofac;

    using MelnoMex.Common.Client.Http;
    using MelnoMex.Common.Client.Services;
    using MelnoMex.Interfaces.Client;
    using MelnoMex.Interfaces.Client.Configuration;
    using MelnoMex.Interfaces.Client.Events;
    using MelnoMex.Interfaces.Client.Http;
    using MelnoMex.Interfaces.Client.Services;
    using MelnoMex.BelvoVio.Domain.Client.Configuration;

    public class AppSupportService : SupportServiceClient
    {
        public AppSupportService(IHttpConnection client,
            ICreateEvents eventFactory,
            IMelnoMexSystemInfo systemInfo,
            ITenantCredentials credentials,
            IRvServiceHostConfiguration configuration)
                : base(client, eventFactory, systemInfo, credentials)
        {
            // The subscription is disposed together with this client; until the first
            // configuration arrives, BaseUrl keeps whatever the base class set.
            configuration.MonitorConfiguration().Subscribe(cfg => BaseUrl = cfg.SupportServicesBaseUrl).DisposedBy(this);
        }
    }
}
