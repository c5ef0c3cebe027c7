namespace MelnoMex.Interfaces.Client.Configuration
{
    /// <summary>
    /// Whether the app talks to its services over https.
    /// </summary>
    public interface ISecurityMode
    {
        bool IsSecure { get; }
    }
}
