/*
 * Holds service-host and authentication settings in plain properties with no remote source. The
 * central-authentication switch does nothing, monitoring returns this same object, and
 * SetConfiguration hands another configuration to CopyToUsing together with this object.
 */
using System;
using System.Reactive;
using MelnoMex.Common.Client.Extensions;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.BelvoVio.Domain.Client.Configuration;
using ValueTypeExtensions = MelnoMex.Interfaces.Client.Extensions.ValueTypeExtensions;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    public class NoOpAuthenticationConfiguration : IRvServiceHostConfiguration, IBelvoVioServicesConfiguration
    {
        /// <summary>
        /// Instance is still null when its own initializer runs, so this always creates a new
        /// object; the field is not readonly, so it can be reassigned.
        /// </summary>
        public static NoOpAuthenticationConfiguration Instance = Instance ?? new NoOpAuthenticationConfiguration();
        public string BelvoVioAuthenticationServiceBaseUrl { get; set; }
        public string BelvoVioServicesHost { get; set; }
        public string BelvoVioSupportHost { get; set; }
        public string BelvoVioServicesBaseUrl { get; set; }
        public string SupportServicesBaseUrl { get; set; }
        public string AuthenticationServiceBaseUrl
        {
            get; 
            private set;
        }
        public void UseCentralAuthentication(bool shouldUse)
        {
        }

        public IObservable<IBelvoVioServicesConfiguration> MonitorConfiguration(string tenant = null)
        {
            // The tenant argument is ignored.
            return this.ToObservable();
        }

        public void SetConfiguration(IBelvoVioServicesConfiguration cfg)
        {
            ValueTypeExtensions.CopyToUsing(cfg, this);
        }
    }
}
