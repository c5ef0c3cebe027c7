namespace MelnoMex.Common.Client.Reactions.Interfaces
{
    /// <summary>
    /// An answer; InReplyTo is the Id of the RxnSource that asked (null when addressed to no one).
    /// </summary>
    public interface IRxnResponse
    {
        string InReplyTo { get; set; }
    }
}
