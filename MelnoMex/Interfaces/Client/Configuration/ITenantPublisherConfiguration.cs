namespace MelnoMex.Interfaces.Client.Configuration
{
    /// <summary>
    /// The publisher (the firm's sync agent) set up for one tenant.
    /// </summary>
    public interface ITenantPublisherConfiguration
    {
        string Tenant { get; }
        string PublisherUrl { get; }
        string AllowedIpAddress { get; }
    }
}
