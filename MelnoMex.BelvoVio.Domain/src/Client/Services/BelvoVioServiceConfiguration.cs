using System;
using System.Reactive.Subjects;
using MelnoMex.Common.Client.Configuration;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Services;
using MelnoMex.BelvoVio.Domain.Client.Configuration;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    /// <summary>
    /// Where the firm's services live, kept in the local settings: the services and support
    /// hosts, and the base urls made from them (https in secure mode, http otherwise). A derived
    /// class fills in its own values in PopulateConfiguration. SetConfiguration takes another
    /// configuration's values and tells MonitorConfiguration's subscribers; the tenant is not
    /// used to choose between configurations here, and whether authentication is central is only
    /// recorded (the centralised configuration acts on it).
    /// </summary>
    public abstract class BelvoVioServiceConfiguration : ConfigurationWithDefaults, IRvServiceHostConfiguration, IBelvoVioServicesConfiguration, IBelvoVioServiceConfiguration
    {
        private readonly ISecurityMode _securityMode;
        private readonly BehaviorSubject<IBelvoVioServicesConfiguration> _changes;

        protected BelvoVioServiceConfiguration(IEncryptStuff encryption, ISecurityMode securityMode, IConfigurationProvider provider)
            : base(provider)
        {
            _securityMode = securityMode;
            _changes = new BehaviorSubject<IBelvoVioServicesConfiguration>(this);
            PopulateConfiguration();
        }

        public abstract void PopulateConfiguration();

        public string BelvoVioServicesHost
        {
            get { return Get("BelvoVioServicesHost", "services.vendor.example"); }
            set { Set("BelvoVioServicesHost", value); }
        }

        public string BelvoVioSupportHost
        {
            get { return Get("BelvoVioSupportHost", "support.vendor.example"); }
            set { Set("BelvoVioSupportHost", value); }
        }

        public string BelvoVioAuthenticationServiceBaseUrl
        {
            get { return Get("BelvoVioAuthenticationServiceBaseUrl", Url(BelvoVioServicesHost)); }
            set { Set("BelvoVioAuthenticationServiceBaseUrl", value); }
        }

        public string BelvoVioServicesBaseUrl
        {
            get { return Url(BelvoVioServicesHost); }
        }

        public string SupportServicesBaseUrl
        {
            get { return Url(BelvoVioSupportHost); }
        }

        private string Url(string host)
        {
            return "http{0}://{1}".FormatWith(_securityMode != null && _securityMode.IsSecure ? "s" : "", host);
        }

        public void UseCentralAuthentication(bool shouldUse)
        {
            Set("UseCentralAuthentication", shouldUse.ToString());
        }

        public IObservable<IBelvoVioServicesConfiguration> MonitorConfiguration(string tenant = null)
        {
            return _changes;
        }

        public void SetConfiguration(IBelvoVioServicesConfiguration cfg)
        {
            BelvoVioServicesHost = cfg.BelvoVioServicesHost;
            BelvoVioSupportHost = cfg.BelvoVioSupportHost;
            BelvoVioAuthenticationServiceBaseUrl = cfg.BelvoVioAuthenticationServiceBaseUrl;
            _changes.OnNext(this);
        }
    }
}
