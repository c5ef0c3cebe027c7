namespace MelnoMex.Core.Interfaces.Events
{
    /// <summary>
    /// What a remote (support) command asks the app to do.
    /// </summary>
    public enum SystemCommand
    {
        ReconnectAndLog
    }
}
