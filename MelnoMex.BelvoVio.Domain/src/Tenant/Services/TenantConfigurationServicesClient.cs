/*
 * Reads and writes a tenant's source system setting over HTTP, using the base client's connection,
 * base URL and tenant credentials. Both calls use the configuration/services/{tenant}/sourceSystem
 * resource and return observables built on Connection.Call.
 */
using System;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Configuration;
using MelnoMex.Core;
using MelnoMex.Core.Http;
using MelnoMex.Core.Interfaces.Serialisation;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Extensions;
using MelnoMex.Interfaces.Client.Http;
using MelnoMex.BelvoVio.Domain.Client;

namespace MelnoMex.BelvoVio.Domain.Tenant.Services
{
    public class TenantConfigurationServicesClient : TenantConfigurationServiceClient, ITenantConfigurationService
    {
        public TenantConfigurationServicesClient(IBelvoVioServiceConfiguration configuration, ITenantCredentials tenantConfiguration, IHttpConnection connection, ISerialisationService serialiser)
            : base(configuration, tenantConfiguration, connection, serialiser)
        {

        }

        public IObservable<Unit> SetSourceSystem(string tenant, SourceSystems sourceSystem)
        {
            // A null tenant falls back to the configured one, so with configured tenant t1 the
            // post goes to configuration/services/t1/sourceSystem.
            tenant = tenant ?? _tenantConfiguration.Tenant;
            // Sends the enum member's name as JSON content and maps each HTTP response to Unit,
            // discarding its body.
            return Connection.Call(async c => await c.PostAsync(WithBaseUrl($"configuration/services/{tenant}/sourceSystem"), sourceSystem.ToString().ToJsonContent())).Select(_ => Unit.Default);
        }

        public IObservable<SourceSystems> GetSourceSystem(string tenant)
        {
            tenant = tenant ?? _tenantConfiguration.Tenant;
            // Reads the response body as a string, converts it to a number with AsInt and casts it
            // to SourceSystems, so this read depends on the body holding the numeric value, not
            // the name that SetSourceSystem writes.
            return Connection.Call(async c => await c.GetAsync(WithBaseUrl($"configuration/services/{tenant}/sourceSystem"))).SelectMany(r => r.Content.ToObservable()).SelectMany(c => c.ReadAsStringAsync()).Select(s => (SourceSystems)s.AsInt());
        }
    }
}
