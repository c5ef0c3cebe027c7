namespace MelnoMex.Common.Client.Reactions.Interfaces
{
    /// <summary>
    /// A request that expects an answer, addressed back to AskedBy.
    /// </summary>
    public interface IRxnQuestion
    {
        RxnSource AskedBy { get; set; }
    }
}
