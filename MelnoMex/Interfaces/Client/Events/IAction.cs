namespace MelnoMex.Interfaces.Client.Events
{
    /// <summary>
    /// Marker for events that ask for something to be done rather than report that it was.
    /// </summary>
    public interface IAction : IEvent
    {
    }
}
