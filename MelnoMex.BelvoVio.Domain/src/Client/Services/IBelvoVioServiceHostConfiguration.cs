namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    /// <summary>
    /// The base urls of the firm's command and support services.
    /// </summary>
    public interface IBelvoVioServiceHostConfiguration
    {
        string BelvoVioServicesBaseUrl { get; }

        string SupportServicesBaseUrl { get; }
    }
}
