namespace MelnoMex.Interfaces.Client.Configuration
{
    /// <summary>
    /// The base url of the firm's services that configuration and tenant calls go to.
    /// </summary>
    public interface IBelvoVioServiceConfiguration
    {
        string BelvoVioServicesBaseUrl { get; }
    }
}
