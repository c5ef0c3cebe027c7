namespace MelnoMex.BelvoVio.Client
{
    /// <summary>
    /// An event about one keyed item, so events for the same item share the Key.
    /// </summary>
    public interface IKeyedEvent
    {
        string Key { get; }
    }
}
