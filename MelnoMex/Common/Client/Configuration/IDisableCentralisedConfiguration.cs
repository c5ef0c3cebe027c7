namespace MelnoMex.Common.Client.Configuration
{
    /// <summary>
    /// Says whether service hosts come from local settings only instead of the central
    /// configuration service.
    /// </summary>
    public interface IDisableCentralisedConfiguration
    {
        bool IsDisabled { get; }
    }
}
