namespace MelnoMex.Interfaces.Client.Configuration
{
    /// <summary>
    /// What the app says about itself when it reports: its version and the name it runs as.
    /// </summary>
    public interface IMelnoMexSystemInfo
    {
        string Version { get; }

        string Name { get; }
    }
}
