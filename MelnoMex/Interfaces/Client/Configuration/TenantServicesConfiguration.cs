namespace MelnoMex.Interfaces.Client.Configuration
{
    /// <summary>
    /// The service hosts configured for one tenant.
    /// </summary>
    public class TenantServicesConfiguration
    {
        public string Tenant { get; set; }
        public string BelvoVioServicesBaseUrl { get; set; }
        public string SupportServicesBaseUrl { get; set; }
        public string BelvoVioAuthenticationServiceBaseUrl { get; set; }
    }
}
