using MelnoMex.BelvoVio.Client.App.Matter.Read;

namespace MelnoMex.BelvoVio.Client.App.Matter.Auto
{
    /// <summary>
    /// Synchronised messages of one matter.
    /// </summary>
    public interface IRvdMessages
    {
        string FileNumber { get; }

        RvMessage[] Messages { get; }
    }
}
