using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Http;
using MelnoMex.BelvoVio.Domain.Client.Configuration;
using MelnoMex.BelvoVio.Domain.Client.Services;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.Common.Client.Configuration
{
    /// <summary>
    /// Where a tenant's services live, asked of the central configuration service
    /// ({authentication}/configuration/services/{tenant}, without signing in) and kept in the
    /// local host configuration, whose subscribers then hear of it. With central configuration
    /// disabled (or switched off by UseCentralAuthentication(false)), or before a tenant is
    /// known, the local configuration is used as it is. Kept in this part because it works on the
    /// part's host configuration.
    /// </summary>
    public class CentralisedClientHostConfiguration : IRvServiceHostConfiguration
    {
        private readonly IAuthenticationServiceConfiguration _authentication;
        private readonly IRvServiceHostConfiguration _local;
        private readonly IHttpConnection _anonymous;
        private readonly IDisableCentralisedConfiguration _disabled;
        private bool _useCentral = true;

        public CentralisedClientHostConfiguration(IAuthenticationServiceConfiguration authentication, IBelvoVioServiceHostConfiguration local, ISecurityMode securityMode,
            IHttpConnection anonymous, IDisableCentralisedConfiguration disabled)
        {
            _authentication = authentication;
            _local = local as IRvServiceHostConfiguration;
            _anonymous = anonymous;
            _disabled = disabled;
        }

        public void UseCentralAuthentication(bool shouldUse)
        {
            _useCentral = shouldUse;
        }

        public IObservable<IBelvoVioServicesConfiguration> MonitorConfiguration(string tenant = null)
        {
            if (!_useCentral || tenant == null || (_disabled != null && _disabled.IsDisabled))
                return _local.MonitorConfiguration(tenant);

            var url = "{0}/configuration/services/{1}".FormatWith(_authentication.BelvoVioAuthenticationServiceBaseUrl.TrimEnd('/'), tenant);
            return _anonymous.Call(c => c.GetAsync(url))
                .SelectMany(r => r.EnsureSuccessStatusCode().Content.ReadAsStringAsync())
                .Select(json => (TenantServicesConfiguration)json.FromJson(typeof(TenantServicesConfiguration)))
                .Do(Apply)
                // The local value is read, not subscribed to: a subject hands its value to a new
                // subscriber under its lock, and a caller that looks up again from there (login
                // does) would wait on that lock for ever.
                .Select(_ => _local.MonitorConfiguration(tenant).Value());
        }

        public void SetConfiguration(IBelvoVioServicesConfiguration cfg)
        {
            _local.SetConfiguration(cfg);
        }

        private void Apply(TenantServicesConfiguration central)
        {
            var current = _local.MonitorConfiguration().Value();
            _local.SetConfiguration(new Hosts
            {
                BelvoVioServicesHost = Host(central.BelvoVioServicesBaseUrl) ?? current.BelvoVioServicesHost,
                BelvoVioSupportHost = Host(central.SupportServicesBaseUrl) ?? current.BelvoVioSupportHost,
                BelvoVioAuthenticationServiceBaseUrl = central.BelvoVioAuthenticationServiceBaseUrl ?? current.BelvoVioAuthenticationServiceBaseUrl,
                BelvoVioServicesBaseUrl = central.BelvoVioServicesBaseUrl ?? current.BelvoVioServicesBaseUrl,
                SupportServicesBaseUrl = central.SupportServicesBaseUrl ?? current.SupportServicesBaseUrl
            });
        }

        private static string Host(string url)
        {
            Uri uri;
            return url != null && Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.Authority : null;
        }

        private class Hosts : IBelvoVioServicesConfiguration
        {
            public string BelvoVioServicesHost { get; set; }
            public string BelvoVioSupportHost { get; set; }
            public string BelvoVioAuthenticationServiceBaseUrl { get; set; }
            public string BelvoVioServicesBaseUrl { get; set; }
            public string SupportServicesBaseUrl { get; set; }
        }
    }
}
