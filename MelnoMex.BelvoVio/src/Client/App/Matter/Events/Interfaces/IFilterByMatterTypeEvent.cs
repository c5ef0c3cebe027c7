namespace MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces
{
    /// <summary>
    /// An event that only concerns matters of one type, so it can be filtered on MatterType.
    /// </summary>
    public interface IFilterByMatterTypeEvent
    {
        string MatterType { get; }
    }
}
