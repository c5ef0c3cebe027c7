using MelnoMex.Interfaces.Client.Configuration;

namespace MelnoMex.Common.Client.Configuration
{
    /// <summary>
    /// A tenant's publisher as the configuration service returns it.
    /// </summary>
    public class TenantPublisherConfiguration : ITenantPublisherConfiguration
    {
        public string Tenant { get; set; }
        public string PublisherUrl { get; set; }
        public string AllowedIpAddress { get; set; }
    }
}
