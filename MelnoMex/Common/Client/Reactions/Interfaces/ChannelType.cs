namespace MelnoMex.Common.Client.Reactions.Interfaces
{
    /// <summary>
    /// The channel a push notification goes out on.
    /// </summary>
    public enum ChannelType
    {
        Default
    }
}
