namespace MelnoMex.Common.Client.Configuration
{
    /// <summary>
    /// Central configuration is in use (not disabled).
    /// </summary>
    public class ActiveCentralisedConfiguration : IDisableCentralisedConfiguration
    {
        public bool IsDisabled { get { return false; } }
    }
}
