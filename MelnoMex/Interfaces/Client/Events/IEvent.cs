namespace MelnoMex.Interfaces.Client.Events
{
    /// <summary>
    /// Marker for anything published on the app's event streams: domain events, commands and
    /// user actions alike.
    /// </summary>
    public interface IEvent
    {
    }
}
