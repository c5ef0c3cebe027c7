/*
 * Each public call turns the tenant into a relative path, and WithBaseUrl joins it to the
 * configured services base. One of three private helpers then makes the request through the
 * injected IHttpConnection: Get deserialises the body into the requested type, Post serialises a
 * body as JSON, and Send only checks the status. How a request is retried depends on the
 * connection supplied.
 */
using System;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using MelnoMex.Core.Http;
using MelnoMex.Core.Interfaces.Serialisation;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Http;

namespace MelnoMex.Common.Client.Configuration
{
    /// <summary>
    /// Client of the tenant configuration service ({services}/configuration/...): a tenant's
    /// service hosts and publisher, and provisioning. A null tenant means the current one.
    /// A call whose response is not a success fails with HttpRequestException.
    /// </summary>
    public class TenantConfigurationServiceClient
    {
        private readonly IBelvoVioServiceConfiguration _configuration;
        /// <summary>
        /// Its Tenant stands in whenever a caller passes null.
        /// </summary>
        protected readonly ITenantCredentials _tenantConfiguration;
        private readonly ISerialisationService _serialiser;

        public TenantConfigurationServiceClient(IBelvoVioServiceConfiguration configuration, ITenantCredentials tenantConfiguration, IHttpConnection connection, ISerialisationService serialiser)
        {
            _configuration = configuration;
            _tenantConfiguration = tenantConfiguration;
            Connection = connection;
            _serialiser = serialiser;
        }

        protected IHttpConnection Connection { get; private set; }

        /// <summary>
        /// The path under the services base url, e.g. "configuration/services/acme".
        /// </summary>
        protected string WithBaseUrl(string path)
        {
            // TrimEnd keeps a single slash at the join: a base of "svc/" with path "a/b" gives
            // "svc/a/b", not "svc//a/b".
            return "{0}/{1}".FormatWith(_configuration.BelvoVioServicesBaseUrl.TrimEnd('/'), path);
        }

        public IObservable<TenantServicesConfiguration> GetServicesForTenant(string tenant)
        {
            return Get<TenantServicesConfiguration>("configuration/services/{0}".FormatWith(tenant ?? _tenantConfiguration.Tenant));
        }

        public IObservable<ITenantPublisherConfiguration> GetPublisherServicesForTenant(string tenant)
        {
            // IObservable's covariance lets the concrete deserialised type be returned as its
            // interface.
            return Get<TenantPublisherConfiguration>("configuration/publisher/{0}".FormatWith(tenant ?? _tenantConfiguration.Tenant));
        }

        public IObservable<Unit> SetFirewallForPublisher(string tenant, string ipAddress)
        {
            // The IP address itself is the request body, run through the serialiser.
            return Post("configuration/publisher/{0}/firewall".FormatWith(tenant ?? _tenantConfiguration.Tenant), ipAddress);
        }

        public IObservable<Unit> DeletePublisher(string tenant)
        {
            return Send(c => c.DeleteAsync(WithBaseUrl("configuration/publisher/{0}".FormatWith(tenant ?? _tenantConfiguration.Tenant))));
        }

        public IObservable<Unit> CreateTenantForProvisioning(string tenant)
        {
            // The resolved tenant goes both into the path and, serialised, into the body.
            return Post("configuration/provisioning/{0}".FormatWith(tenant ?? _tenantConfiguration.Tenant), tenant ?? _tenantConfiguration.Tenant);
        }

        public IObservable<Unit> SetAppRedirectionForTenant(string tenant, string destinationHost)
        {
            return Post("configuration/services/{0}/redirection".FormatWith(tenant ?? _tenantConfiguration.Tenant), destinationHost);
        }

        private IObservable<T> Get<T>(string path)
        {
            // EnsureSuccessStatusCode throws inside SelectMany, so a failed status reaches
            // subscribers as OnError before any body is read; the cast throws InvalidCastException
            // if Deserialise returns some other type.
            return Connection.Call(c => c.GetAsync(WithBaseUrl(path)))
                .SelectMany(r => r.EnsureSuccessStatusCode().Content.ReadAsStringAsync())
                .Select(body => (T)_serialiser.Deserialise(body, typeof(T)));
        }

        private IObservable<Unit> Post(string path, object body)
        {
            // Uses the injected serialiser rather than Json.NET directly, and sends UTF-8 text as
            // application/json.
            return Send(c => c.PostAsync(WithBaseUrl(path), new StringContent(_serialiser.Serialise(body), System.Text.Encoding.UTF8, "application/json")));
        }

        private IObservable<Unit> Send(Func<HttpClient, System.Threading.Tasks.Task<HttpResponseMessage>> call)
        {
            // The response body is never read; each successful response becomes Unit.Default.
            return Connection.Call(call).Select(r => { r.EnsureSuccessStatusCode(); return Unit.Default; });
        }
    }
}
