namespace MelnoMex.Interfaces.Client
{
    /// <summary>
    /// How a command or question ended.
    /// </summary>
    public enum CmdResult
    {
        Valid,
        Aborted,
        Invalid
    }
}
