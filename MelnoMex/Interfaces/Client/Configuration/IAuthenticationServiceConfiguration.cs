namespace MelnoMex.Interfaces.Client.Configuration
{
    /// <summary>
    /// Where the token service lives (its base url; tokens are posted to {base}/token).
    /// </summary>
    public interface IAuthenticationServiceConfiguration
    {
        string BelvoVioAuthenticationServiceBaseUrl { get; }
    }
}
